/*
 * Runs one level. Awake resets the static round flags and may swap the Player object for a suit
 * variant. Start records the start time, warms the object pool, removes mode-specific scene
 * objects and schedules guide tips. Setting playerIsDead, baseIsEmpty or levelIsDone to true runs
 * a shared end sequence: store elapsed time, raise GameOver and FreezGame, block pausing, then
 * call showGameOverTip. That method calls CalcStatistics to bank rewards, reports the result
 * through a Java call and fades into the Statistics scene. Other members toggle pause, drive the
 * VIP purchase popup and show floating health numbers, while static fields carry results to later
 * scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


	public class Game : MonoBehaviour
	{
		public	bool play;
		[HideInInspector]
		public	bool pause;
        [HideInInspector]
        public  Base gameBase;
        /// <summary>
        /// Static round state survives scene loads; Awake clears most of these flags for each new
        /// level, and CalcStatistics plus GameCalculator read them when the level ends.
        /// </summary>
        public static bool								isMissionComplited;
        public static bool								gainedCard;
        public static bool								justExitedFromPause;
        public static bool								playerWasDead;
        public static bool								wastutorial;
        public static bool								gameFreezed;
        public static bool                              c4planted;
        public static int								playerLevel;
        public static int								gotMoney;
        public static int								gotExp;
        public static int								moneyCollected;
        public static int                               totalMoney;
        public static GameMode							gameMode;
        /// <summary>
        /// startLeveTime is set from Time.time in Start; each end path stores playedLevelTime as
        /// Time.time minus it, so ending at 200 after starting at 20 gives 180 seconds.
        /// </summary>
        public static float								startLeveTime;
        public static float								playedLevelTime;
        public Canvas                                   m_canves;
    
        public Transform soundManager;
        public GameObject m_guideTip0;
        public GameObject m_guideTip1;
        public bool hideCursor;

        public static string SelectedLevelName;
		public Image m_lowHpImage;

        /// <summary>
        /// Holds the last outcome decided by showGameOverTip: true for a finished mission, false
        /// for a failure.
        /// </summary>
        public static bool                              m_gameOverState;

        /// <summary>
        /// Selects which event numbers showVipBuy, purchaseVip and purchaseSuccess send and what
        /// failedOperation does: 1, 2, or any other value.
        /// </summary>
        public int m_showVipPos = 0;
        /// <summary>
        /// Backed by the static playerWasDead. Assigning false only stores it; assigning true runs
        /// the end sequence on every such assignment, so a second true repeats it.
        /// </summary>
        public bool playerIsDead
        {
            get
            {
                return Game.playerWasDead;
            }
            set
            {
                Game.playerWasDead = value;
                if (!value)
                    return;
                Game.playedLevelTime = Time.time - Game.startLeveTime;
                EventManager.Invoke("GameOver");
                EventManager.Invoke("FreezGame", true);
                // Points the camera at the player's shadow before zooming; the levelIsDone path
                // leaves the target unchanged.
                CameraControll.camControll.target =
                    PlayerController.instance.shadow;
                CameraControll.camControll.Zooming();
                Game.allowPause = false;
                this.Invoke("StopMusic", 2f);
                // Unlike the baseIsEmpty and levelIsDone paths, this one also clears
                // GameManager.isPlaying after the result is shown.
                showGameOverTip();
                GameManager.isPlaying = false;

            }
        }

        /// <summary>
        /// Calls CalcStatistics first, then decides the outcome with the same rules it uses: the
        /// mission check for the current level, forced to failure if the player died, then forced
        /// to success in the tutorial, since that test comes last.
        /// </summary>
        public void showGameOverTip() {
            CalcStatistics();
            // missions is indexed from zero while curentLevelNumber starts at one; the entry is
            // called with the mode and returns whether the goal was met.
            bool m_finished = Level.missions[Level.curentLevelNumber - 1]
                    (Game.gameMode);
            if (Game.playerWasDead)
                m_finished = false;
            if (Game.wastutorial)
                m_finished = true;
            

            // Scales the current font size by m_scale, which Start sets from the screen width; at
            // width 1200 the factor is 1.5, so size 24 becomes 36, truncated by the cast. Each
            // call multiplies the size again.
            instance.m_gameOverTip.fontSize = (int) (instance.m_gameOverTip.fontSize * m_scale);
            if (m_finished){
                instance.m_gameOverTip.text = "任务完成";
                MusicPlay.getInstance().setAudioSourceVol("Victory",0,1);
            }else{
                instance.m_gameOverTip.text = "游戏失败";
                MusicPlay.getInstance().setAudioSourceVol("Fail",0,1);
            }
            m_gameOverState = m_finished;
            // The Java side receives 1 for a finished mission and 2 for a failure.
            if (m_gameOverState){
                setLevelState(1,GameManager.curentScene);
            }else{
                setLevelState(2,GameManager.curentScene);
            }
            instance.m_gameOverTip.gameObject.SetActive(true);
            // After a three second fade, LoadStatisticsScreen switches scenes.
            Darkness.instance.FadeOut(new Callback(Game.LoadStatisticsScreen), 3f);
        }

		/// <summary>
		/// Same end sequence as playerIsDead, but it makes the player immortal instead of setting
		/// playerWasDead, and it leaves GameManager.isPlaying as it is.
		/// </summary>
		public bool baseIsEmpty
		{
			get
			{
				return _baseIsEmpty;
			}
			set
			{
				_baseIsEmpty = value;
				if (!value)
					return;
				Debug.Log ("base is empty");
				PlayerController.isImmortal = true;
				Game.playedLevelTime = Time.time - Game.startLeveTime;
				EventManager.Invoke("GameOver");
				EventManager.Invoke("FreezGame", true);
				CameraControll.camControll.target =
					PlayerController.instance.shadow;
				CameraControll.camControll.Zooming();
				Game.allowPause = false;
				this.Invoke("StopMusic", 2f);
				showGameOverTip();
			}
		}
        
        /// <summary>
        /// The shown result is decided in showGameOverTip from the mission check and the death and
        /// tutorial flags; outside Endless, CalcStatistics also reassigns isMissionComplited from
        /// that check, replacing the true set here.
        /// </summary>
        public bool levelIsDone
        {
            get
            {
                return _levelIsDone;
            }
            set
            {
                _levelIsDone = value;
                if (!value)
                    return;
                PlayerController.isImmortal = true;
                Game.isMissionComplited = true;
                Game.playedLevelTime = Time.time - Game.startLeveTime;
                EventManager.Invoke("GameOver");
                EventManager.Invoke("FreezGame", true);
                CameraControll.camControll.Zooming();
                Game.allowPause = false;
                this.Invoke("StopMusic", 2f);
                showGameOverTip();
            }
        }

        /// <summary>
        /// Multiplier changed only through SetCombo; starts at 1.
        /// </summary>
        public int combo = 1;
		private bool _levelIsDone;
		private bool _baseIsEmpty;
        private int scores;

		public	GameObject							enemyShadowPrefab;
		public	GameObject							justObjectPrefab;

		/// <summary>
		/// Prefabs instantiated once through ObjectPoolManager at Start and returned straight away,
		/// so later pooled spawns find instances ready; allocatedObjects keeps those instances.
		/// </summary>
		public	GameObject[]						preallocatingObjects;
		private GameObject[]						allocatedObjects;

        public Text m_gameOverTip;
        public Text m_hpAddTip;
		private void StopMusic ()
		{
		}

        /// <summary>
        /// Level.InitCheckers runs on every call, but the stat defaults are written only on the
        /// first call per process because reseted is static; those writes replace any saved speed,
        /// health and power points.
        /// </summary>
        public static void InitGameParams()
        {
			Level.InitCheckers ();
            if (reseted)
                return;
            Debug.Log("All Stats Was Reseted");
            reseted = true;

            EncryptedPlayerPrefs.SetInt("playerSpeed", 500);
            EncryptedPlayerPrefs.SetInt("playerHealth", 5000);
            EncryptedPlayerPrefs.SetInt("playerPower", 1000);

        }


        public static Game instance;
        private float m_scale;


        private static bool reseted;
        public static bool allowPause;
        /// <summary>
        /// Assigning levelIsDone false goes through the setter, which only stores the value and
        /// returns, so no end sequence runs here.
        /// </summary>
        private void Awake()
        {
            instance = this;

            wastutorial = false;
            Game.allowPause = true;
            this.levelIsDone = false;
            playerWasDead = false;
            gainedCard = false;
            isMissionComplited = false;
            justExitedFromPause = false;
            c4planted = false;
            playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
            Game.isMissionComplited = false;
            Game.c4planted = false;
			Level.InitCheckers ();

            m_vipShow = false;
			Screen.sleepTimeout = 0;
            m_showVipPos = 0;
            Debug.Log("load player");
            // With a suit name containing Holy, the scene's Player object is replaced by the
            // Player_Holy resource at the same position and rotation; renaming the copy to Player
            // keeps later lookups by that name working.
            string suit = EncryptedPlayerPrefs.GetString("Suit");
            if (suit.Contains("Holy")) {
                GameObject oldplayer = GameObject.Find("Player");
                Vector3 oldplayerpos = oldplayer.transform.position;
                Quaternion oldplayerrotation = oldplayer.transform.rotation;
                Destroy(oldplayer);
                oldplayer = Instantiate(Resources.Load("Player/Player_Holy",typeof(GameObject))) as GameObject;
                oldplayer.name = "Player";
                oldplayer.transform.position = oldplayerpos;
                oldplayer.transform.rotation = oldplayerrotation;
            } 
            GameManager.isPlaying = true;
        }


        /// <summary>
        /// Caps the frame rate at 40, starts the pool warm-up coroutine, fires StartMusic one
        /// second later and initialises Base only when play is set. Truck is removed in Survival,
        /// Attack and Endless, Boxes only in Survival and Endless.
        /// </summary>
        private void Start()
		{
			Application.targetFrameRate = 40;
            
            Game.startLeveTime = Time.time;
            Cursor.visible = !hideCursor;
			this.StartCoroutine (AllocateObjects ());
			HUDController.instance.SetScore (0);
			HUDController.instance.SetHealth (1.0f);
			this.Invoke ("StartMusic", 1.0f);
            gameBase = Base.instance;
			if (play) {
				InitGame ();
			}
          
            if (gameMode == GameMode.Survival || gameMode == GameMode.Attack || gameMode == GameMode.Endless)
            {
                GameObject truck = GameObject.Find("Truck");
                Destroy(truck);
            }

            if (gameMode == GameMode.Survival || gameMode == GameMode.Endless)
            {//Destroy BOXES
                GameObject boxes = GameObject.Find("Boxes");
                Destroy(boxes);
            }
			gameObject.AddComponent<ChecksFpsOnDevice> ();

            // Reference width is 800 pixels: a 1600 pixel wide screen gives a scale of 2.
            m_scale = Screen.width / 800f;

            Debug.Log("mscale = " + m_scale);
            showGuide();
        }

        /// <summary>
        /// ExtraUsed0 and ExtraUsed1 record which guide tips were seen. Tip 0 shows two seconds in
        /// when unseen; tip 1 shows only once tip 0 is recorded; with both recorded nothing is
        /// scheduled.
        /// </summary>
        void showGuide()
        {
            int hasTip0 = EncryptedPlayerPrefs.GetInt("ExtraUsed0", 0);
            int hasTip1 = EncryptedPlayerPrefs.GetInt("ExtraUsed1",0);
            if (hasTip0 == 0) {
                Invoke("showTip0",2f);
            }
            if (hasTip0 == 1 && hasTip1 == 0) {
                Invoke("showTip1",2f);
            }
        }
        /// <summary>
        /// Freezes play while the tip is visible and hands off to hideTip0 three seconds later.
        /// </summary>
        public void showTip0() {
            EventManager.Invoke("FreezGame", true);
            Game.gameFreezed = true;
            instance.m_guideTip0.SetActive(true);
            Invoke("hideTip0",3f);
        }
        /// <summary>
        /// Returns early without unfreezing when both tips are already recorded; otherwise records
        /// tip 0, unfreezes, hides it and chains to tip 1 two seconds later.
        /// </summary>
        public void hideTip0() {
            int hasTip0 = EncryptedPlayerPrefs.GetInt("ExtraUsed0", 0);
            int hasTip1 = EncryptedPlayerPrefs.GetInt("ExtraUsed1",0);
            if (hasTip0 == 1 && hasTip1 == 1) {
                return;
            }
            EncryptedPlayerPrefs.SetInt("ExtraUsed0",1);
            EventManager.Invoke("FreezGame", false);
            Game.gameFreezed = false;
            instance.m_guideTip0.SetActive(false);
            Invoke("showTip1",2f);
            Debug.Log("showTip1");
        }
        public void showTip1() {
            EventManager.Invoke("FreezGame", true);
            Game.gameFreezed = true;
            instance.m_guideTip1.SetActive(true);
            Invoke("hideTip1",3f);
        }

        /// <summary>
        /// Records tip 1, unfreezes and hides both tip objects, ending the guide chain.
        /// </summary>
        public void hideTip1() {
            EncryptedPlayerPrefs.SetInt("ExtraUsed1",1);
            EventManager.Invoke("FreezGame", false);
            Game.gameFreezed = false;
            instance.m_guideTip1.SetActive(false);
            instance.m_guideTip0.SetActive(false);
        }
        private void InitGame()
        {
            Base.instance.Init();

            // Frees assets no longer referenced once Base has been set up.
            Resources.UnloadUnusedAssets();
        }

        private void StartMusic()
        {
        }

        /// <summary>
        /// Creates one pooled copy of each prefab at z = -4 with its first MonoBehaviour disabled
        /// so it stays idle, keeps them alive until the end of the frame, and returns them all to
        /// the pool. After half a second it fades Darkness in and disables it when the fade ends.
        /// </summary>
        IEnumerator AllocateObjects()
        {
            this.allocatedObjects =
                new GameObject[this.preallocatingObjects.Length];
            for (int index = 0; index < this.preallocatingObjects.Length; ++index)
            {
                this.allocatedObjects[index] =  
                    ObjectPoolManager.CreatePooled(this.preallocatingObjects[index],
                        new Vector3(0.0f, 0.0f, -4f), Quaternion.identity);
                // GetComponent<MonoBehaviour> returns only the first such component, so other
                // scripts on the object are left as they are.
                MonoBehaviour monobeh = this.allocatedObjects[index]
                    .GetComponent<MonoBehaviour>();
                if (monobeh)
                    monobeh.enabled = false;
            }
            yield return new WaitForEndOfFrame();
            for (int index = 0; index < this.allocatedObjects.Length; ++index)
            {
                ObjectPoolManager.DestroyPooled(this.allocatedObjects[index]);
            }
            yield return new WaitForSeconds(0.5f);
            Darkness.instance.FadeIn(new Callback(Darkness.instance.Disable), 0.0f);
        }

        /// <summary>
        /// Reverses the warm-up: returns each stored instance to the pool and re-enables its first
        /// MonoBehaviour. allocatedObjects is null until AllocateObjects has started.
        /// </summary>
        private void DeallocateObjects()
        {
            for (int index = 0; index < this.allocatedObjects.Length; ++index)
            {
                ObjectPoolManager.DestroyPooled(this.allocatedObjects[index]);
                MonoBehaviour monobeh = this.allocatedObjects[index]
                    .GetComponent<MonoBehaviour>();
                if (monobeh)
                    monobeh.enabled = true;
            }
        }

      
        public void SetCombo(int value)
        {
            this.combo = value;
        }

        /// <summary>
        /// Points are multiplied by the bags in Base when there are any: value 10 with 3 bags adds
        /// 30, with 0 bags adds 10. The new total goes to the HUD and the ScoreUpdate event.
        /// </summary>
        public void AddScores(int value)
        {
            this.scores +=
                Base.instance.totalBags == 0 ?
                    value : value * Base.instance.totalBags;
            HUDController.instance.SetScore(this.scores);
            EventManager.Invoke("ScoreUpdate", this.scores);
        }
        /// <summary>
        /// Toggles pause. Time.timeScale is reset to 1 before the guards, so every call, even a
        /// refused one, leaves time running; a call is refused while pausing is blocked or while a
        /// Darkness fade is unfinished.
        /// </summary>
        public void PauseGame()
        {
            Time.timeScale = 1f;

            if (!Game.allowPause)
                return;
            if (Darkness.instance != null && 
                !Darkness.instance.isFaded)
                    return;
            pause = !pause;
            if (pause){
				System.GC.Collect();
            }
            // True right after unpausing, false while paused.
            Game.justExitedFromPause = !pause;
            if (PlayerController.instance.crossfire != null)
                PlayerController.instance.crossfire.gameObject.active = 
                    !this.pause;
            EventManager.Invoke ("Pause", this.pause);


            // Time stops 0.02 seconds later rather than at once; Invoke runs on scaled time, which
            // is still 1 at this point.
            if (pause) {
                Invoke("SetTimScale",0.02f);
            }

        }
        private void SetTimScale(){
            Time.timeScale = 0.0f;
        }


        private void GameOver()
        {
            Darkness.instance.FadeOut(new Callback(Game.LoadGameOverScreen), 0.0f);
        }

        public bool m_vipShow = false;

        /// <summary>
        /// Ignored while the popup is already open or in the guide scene. If PurchaseAndroid
        /// reports the popup as unavailable, failedOperation runs instead. Otherwise it sends the
        /// event for the position, opens the popup and toggles pause, which closeVip and
        /// purchaseSuccess toggle back.
        /// </summary>
        public void showVipBuy(int vipPos)
        {
            if (m_vipShow || GameManager.m_isGuideScene)
                return;
            m_showVipPos = vipPos;
            if (!PurchaseAndroid.m_showVipState)
            {
                failedOperation();
                return;
            }
            if (m_showVipPos == 1){
                PurchaseAndroid.getInstance().sendUMEvent(6);
            }else if (m_showVipPos == 2){
                PurchaseAndroid.getInstance().sendUMEvent(9);
            }else{
                PurchaseAndroid.getInstance().sendUMEvent(12);
            }

            m_vipShow = true;
            showVipBuyDealy();
            PauseGame();
        }
        public void showVipBuyDealy()
        {
            m_vipBuyObj.SetActive(true);
        }

        public GameObject m_vipBuyObj;
        public void purchaseVip()
        {
            // purchaseSuccess or purchaseFailed receives the result; the event below is sent right
            // after the request starts, before either of them runs.
            PurchaseAndroid.getInstance().purchase(4,"Game",new callFun(purchaseSuccess),new callFun(purchaseFailed));
            if (m_showVipPos == 1){
                PurchaseAndroid.getInstance().sendUMEvent(7);
            }else if (m_showVipPos == 2){
                PurchaseAndroid.getInstance().sendUMEvent(10);
            }else{
                PurchaseAndroid.getInstance().sendUMEvent(13);
            }
        }

        /// <summary>
        /// Also reached from purchaseFailed after that method has already called failedOperation,
        /// so failedOperation runs twice on that path.
        /// </summary>
        public void closeVip()
        {
            failedOperation();
            m_vipBuyObj.SetActive(false);
            m_vipShow = false;
            PauseGame();
        }

        /// <summary>
        /// Grants 90000 money, stores vipbuy, closes the popup and unpauses. It then marks every
        /// weapon prefab bought and fills its ammo to maxAmmoAmount, Revolver excepted. Finally it
        /// queues the bought primary weapons and resets both weapon controllers' ammo counts.
        /// </summary>
        public void purchaseSuccess(string index)
        {
            if (m_showVipPos == 1){
                PurchaseAndroid.getInstance().sendUMEvent(8);
            }else if (m_showVipPos == 2){
                PurchaseAndroid.getInstance().sendUMEvent(11);
            }else{
                PurchaseAndroid.getInstance().sendUMEvent(14);
            }
            GetMoreScreen.AddMoney(90000);
            EncryptedPlayerPrefs.SetInt("vipbuy",1);
            m_vipBuyObj.SetActive(false);
            m_vipShow = false;
            PauseGame();

            foreach (GameObject pref in WeaponController.instance.weaponPrefabs) {
                // Each prefab's first MonoBehaviour must implement IWeapon; otherwise weapon is
                // null and reading weaponID throws.
                IWeapon weapon = pref.GetComponent<MonoBehaviour>() as IWeapon;
                WeaponController.SetWeaponIsBaught(weapon.weaponID);

                if (weapon.weaponID == "Revolver")
                    continue;
                Debug.Log("weapon id = " + weapon.weaponID);
                WeaponController.SetWeaponAmmo(weapon.weaponID, weapon.maxAmmoAmount);
            }
            foreach (KeyValuePair<string,IWeapon> data in WeaponController.allWeapons)
            {
                WeaponParams wp;
                wp = WeaponController.LoadWeaponSettingsFor(data.Key);
                wp = WeaponController.LoadWeaponSettingsFor(data.Key);
                
                // Only weapons whose saved settings say bought and that are primary are queued.
                if (wp.isBought && data.Value.isPrimary)
                {
                    WeaponController.purchasedPrimaryWeapons.Enqueue(data.Key);
                }
                else
                { 
                }
            }
            PlayerWeaponController.instance.resetPrimaryWeaponAmount();
            ExtraWeaponsController.instance.resetSecondWeaponAmount();
        }


        public void payCallBack(string end)
        {
            PurchaseAndroid.getInstance().payCallBack(end);
        }

        public void purchaseFailed(string index)
        {
            failedOperation();
            closeVip();
        }

        /// <summary>
        /// Position 1 does nothing; any other position calls hasBulletWeapon on the player's weapon
        /// controller.
        /// </summary>
        public void failedOperation()
        {
            if (m_showVipPos == 1){

            }else if (m_showVipPos == 2){
                PlayerWeaponController.instance.hasBulletWeapon();
            }else{
                PlayerWeaponController.instance.hasBulletWeapon();
            }
        }

        /// <summary>
        /// Builds a key from the scene and mode and passes it with begin to a Java singleton.
        /// Location1 to Location5 shrink to their digit; other scene names stay whole. Location3 in
        /// Defend gives level3_Defend, Tutorial in Survival gives levelTutorial_Survival, and a
        /// mode outside the five listed falls back to Robbery.
        /// </summary>
        public void setLevelState(int begin,string curentScene)
        {
            string leveName = curentScene;
            if (curentScene == "Location1"){
                leveName = "1";
            }else if (curentScene == "Location2"){
                leveName = "2";
            }else if (curentScene == "Location3"){
                leveName = "3";
            }else if (curentScene == "Location4"){
                leveName = "4";
            }else if (curentScene == "Location5"){
                leveName = "5";
            }
            string gameModeLast = "Robbery";
            if (Game.gameMode == GameMode.Robbery){
                gameModeLast = "Robbery";
            }else if (Game.gameMode == GameMode.Defend){
                gameModeLast = "Defend";
            }else if (Game.gameMode == GameMode.Survival){
                gameModeLast = "Survival";
            }else if (Game.gameMode == GameMode.Attack){
                gameModeLast = "Attack";
            }else if (Game.gameMode == GameMode.Endless){
                gameModeLast = "Endless";
            }
            string level = "level" + leveName + "_" + gameModeLast;
            string class_name = "com.csharp.message.MUtils";
            string stic_name = "getInstance";
            string fun_name = "setLevelState";
            // The using blocks dispose both Java references once the call returns.
            using (AndroidJavaClass option = new AndroidJavaClass(class_name))
            using (AndroidJavaObject javaobj = 
                option.CallStatic<AndroidJavaObject>(stic_name,new object[0]))
            {
            javaobj.Call(fun_name,begin,level);
            }
        }

        /// <summary>
        /// Banks the level's rewards into saved prefs. Endless only adds 50 per collected loot to
        /// playerMoney and returns, so 4 loots add 200, with no experience or card granted. Other
        /// modes settle the mission outcome first, because GotMoney and GotExp read it.
        /// </summary>
        private static void CalcStatistics()
        {
            EncryptedPlayerPrefs.SetInt("TheGameWasInited", 1);
            int selectedLevel = 
                EncryptedPlayerPrefs.GetInt(SelectLevelScreen.selectedLevelName,
                    0);
			if (gameMode == GameMode.Endless) {
				Game.gotMoney = GameCalculator.moneyForLoot * RewardsController.collectedLoots;
				// totalMoney is read again after the write so it holds the new saved balance.
				Game.totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
				EncryptedPlayerPrefs.SetInt("playerMoney", Game.totalMoney + gotMoney);
                Game.totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
                return;
			}
            isMissionComplited = Level.missions[Level.curentLevelNumber - 1]
                (Game.gameMode);
            if (Game.playerWasDead)
                Game.isMissionComplited = false;
            if (Game.wastutorial)
            {
                Game.isMissionComplited = true;
                Game.gainedCard = false;
            }
            else if (Game.isMissionComplited){
                // A card is earned only on the first completion of this level and mode: the key
                // built from the level name and mode reads 0 until the end of this method sets it
                // to 1.
                Game.gainedCard = EncryptedPlayerPrefs.GetInt
                    (SelectLevelScreen.selectedLevelName + gameMode) == 0; 
            }
            Game.moneyCollected = Base.bagsInTruck;
            Game.gotMoney = GameCalculator.GotMoney();
            Game.totalMoney = 
                EncryptedPlayerPrefs.GetInt("playerMoney");
            EncryptedPlayerPrefs.SetInt("playerMoney", 
                Game.gotMoney + Game.totalMoney);
            Game.totalMoney = 
                EncryptedPlayerPrefs.GetInt("playerMoney");
            // GotExp calls GotMoney again with the same inputs, so its money bonus matches what
            // was banked above; playerGotExp holds only this level's gain while playerExp
            // accumulates.
            Game.gotExp = GameCalculator.GotExp();
            EncryptedPlayerPrefs.SetInt("playerGotExp", Game.gotExp);
            int playerExp = 
                EncryptedPlayerPrefs.GetInt("playerExp");
            Debug.Log("Gained Exp " + Game.gotExp);
            EncryptedPlayerPrefs.SetInt("playerExp", 
                playerExp + Game.gotExp);
            if (!Game.gainedCard)
                return;
            // The saved level counter rises by one and is capped at 4: 1 becomes 2, 4 stays 4.
            selectedLevel = Mathf.Clamp(++selectedLevel, 0, 4);
            EncryptedPlayerPrefs.SetInt
                (SelectLevelScreen.selectedLevelName, selectedLevel);
            int cards = 
                EncryptedPlayerPrefs.GetInt("playerHasCards");
            EncryptedPlayerPrefs.SetInt("playerHasCards", ++cards);
                EncryptedPlayerPrefs.SetInt
                    (SelectLevelScreen.selectedLevelName + gameMode, 
                        1);
        }
        /// <summary>
        /// Darkness is enabled before the scene load, as the GameManager helpers do.
        /// </summary>
        private static void LoadGameOverScreen()
        {
            Darkness.instance.enabled = true;
            Application.LoadLevel ("GameOver");
        }

        private static void LoadStatisticsScreen()
        {
            Darkness.instance.enabled = true;
            Application.LoadLevel ("Statistics");
        }


		/// <summary>
		/// Ignored while pausing is blocked. On suspend, pause is first set to false so PauseGame
		/// toggles it to true; on resume, pause is only set to true and time stays stopped until
		/// PauseGame is called again.
		/// </summary>
		void OnApplicationPause(bool isonpause){
			if (!Game.allowPause)
				return;
            this.pause = !isonpause;
            if(isonpause) this.PauseGame ();
		}


        /// <summary>
        /// Instantiates a copy of m_canves under obj at its local origin and writes hp into its
        /// first Text: positive values in green with a plus sign, negative in red; zero leaves the
        /// template text as it was.
        /// </summary>
        public void showHpEffect(int hp,Vector3 pos,Quaternion rotation,GameObject obj){
            Canvas canvasObj = Instantiate(m_canves) as Canvas;

            Transform cv = obj.GetComponent<Transform>();
            Transform cvCanves = canvasObj.GetComponent<Transform>();
            cvCanves.SetParent(cv);
            canvasObj.gameObject.SetActive(true);
            canvasObj.gameObject.transform.localPosition = Vector3.zero;

            Text hpText = canvasObj.GetComponentInChildren<Text>();
            if (hp > 0){
                hpText.text = "+" + hp;
                hpText.color = new Color(0,1,0,1.0f);
            }else if (hp < 0){
                hpText.text = "" + hp;
                hpText.color = new Color(1,0,0,1.0f);
            }
        }

        /// <summary>
        /// The overlay stays visible until removeLowHpEffect hides it.
        /// </summary>
        public void showLowHpEffect() {
            m_lowHpImage.gameObject.SetActive(true);
        }

        public void removeLowHpEffect() {
            m_lowHpImage.gameObject.SetActive(false);
        }


    }
