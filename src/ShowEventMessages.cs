/*
 * Shows a short pop-up sprite when a game event happens. When "GameStarted" fires, it scales
 * itself to the screen height, initialises and hides every child SpriteComponent, and then
 * subscribes to "ShowMessage". Each such event carries an int that picks one of the assigned
 * sprites. That sprite is unhidden, scaled up and faded out, and then hidden again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowEventMessages : MonoBehaviour {
  /// <summary>
  /// Awake sets this to the most recently awakened instance.
  /// </summary>
  public static ShowEventMessages instance;
  public SpriteComponent bagStolen;
  public SpriteComponent grenades;
  public SpriteComponent health;
  public SpriteComponent invincible;
  public SpriteComponent mines;
  public SpriteComponent speedUp;
  public SpriteComponent moneyBack;
  public SpriteComponent tommyGun;
  public float showSpeed = 1f;

  private void Awake() {
    instance = this;
    EventManager.AddListener ("GameStarted", StartIt);
  }

  void StartIt () {
    // Scales against a 320-pixel-high reference, so a 640-pixel-high screen doubles the scale.
    // Because it multiplies, a second "GameStarted" event would scale the object again.
    transform.localScale *= Screen.height / 320f;
    var sprites = GetComponentsInChildren<SpriteComponent>();
    foreach ( var sprite in sprites ){
      sprite.Init();
      sprite.sprite.hidden = true;
    }
    // Subscribing only after the sprites are initialised and hidden means OnEvent never touches an
    // uninitialised sprite.
    EventManager.AddListener ("ShowMessage", OnEvent);
  }

  void OnEvent (object messageType) {
    // The payload is unboxed as an int before the cast to the enum, so a payload that is not a
    // boxed int throws here.
    MessageType message = (MessageType)((int)messageType);
    SpriteComponent messageSprite = null; 
    switch ( message ) {
      case MessageType.BagtStolen : {
        messageSprite = bagStolen;
        break;
      }
      case MessageType.Invincible : {
        messageSprite = invincible;
        break;
      }
      case MessageType.Mines : {
        messageSprite = mines;
        break;
      }
      case MessageType.Grenades: {
        messageSprite = grenades;
        break;
      }
      case MessageType.Health: {
        messageSprite = health;
        break;
      }
      case MessageType.MoneyBack : {
        messageSprite = moneyBack;
        break;
      }
      case MessageType.SpeedUp : {
        messageSprite = speedUp;
        break;
      }
      case MessageType.TommyGun : {
        messageSprite = tommyGun;
        break;
      }
    }
    // A message value with no matching case, or an unassigned sprite field, leaves this null and
    // nothing is shown.
    if ( messageSprite != null )
      MakeEffect(messageSprite);
  }

  void MakeEffect (SpriteComponent message) {
    message.sprite.hidden = false;
    // Stopping the running coroutines first lets a repeated message restart the scale and fade
    // instead of running alongside an unfinished one.
    message.StopAllCoroutines();
    message.StartCoroutine_Auto( Mathfx.ScaleSpriteFrom(message.transform, message.sprite, Vector2.one, new Vector2(1.2f, 1.2f), showSpeed) );
    message.StartCoroutine_Auto( Mathfx.FadeOut( message , showSpeed, delegate {   
      message.sprite.hidden = true;
    }));
  }

  /// <summary>
  /// Only the "ShowMessage" listener is dropped here; the "GameStarted" listener stays until
  /// OnDestroy.
  /// </summary>
  void OnDisable () {
    EventManager.RemoveListener ("ShowMessage", OnEvent);
  }

  void OnDestroy () {
    EventManager.RemoveListener("GameStarted", StartIt);
  }
}
