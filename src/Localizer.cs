/*
 * Supplies the player-facing texts in English, Japanese, Korean, Russian or Chinese from one
 * shared, lazily created instance. The Instance getter builds the object on first access and sets
 * one flag per language from the device language. Each text method then tests those flags in its
 * own fixed order and returns the first matching translation, with English as the last return.
 * Some mission texts splice in live game values, such as the current level's bag count or the
 * current wave. WeaponName maps known weapon keys to translated names and returns any other key as
 * it came in.
 */
using UnityEngine;

public sealed class Localizer : ScriptableObject {

	/// <summary>
	/// Shared instance; it is null until Instance is first read, and again after OnDestroy runs.
	/// </summary>
	private static Localizer instance;

	/// <summary>
	/// Language flags set once by the Instance getter. They are public fields, so they can also be
	/// changed later, and every text method reads them again on each call.
	/// </summary>
	public bool isjp;
	public bool isko;
	public bool istw;
	public bool isrus;
	public  static Localizer Instance
	{
		get {
			// Created only on first access. CreateInstance makes an in-memory object rather than
			// loading an asset, so the flags come only from the lines below.
			if(instance == null) {
				instance = ScriptableObject.CreateInstance<Localizer>();
				instance.isjp = Application.systemLanguage == SystemLanguage.Japanese;
				instance.isko = Application.systemLanguage == SystemLanguage.Korean;
				instance.istw = Application.systemLanguage == SystemLanguage.Chinese;
				instance.isrus = Application.systemLanguage == SystemLanguage.Russian;
				// Overrides the line above, so istw is true whatever the device language. Every
				// text method therefore returns the Chinese text unless a flag tested earlier in
				// that method matches the device, and the English returns are not reached.
				instance.istw = true;
			}
			return instance;
		}
	}
	#region messages
	/// <summary>
	/// This method and the six after it test only isrus and then istw. Japanese and Korean are
	/// never checked here, and the embedded newlines split the text into lines on the label.
	/// </summary>
	public string RemoveADText()
	{
		if(isrus) { return "Реклама будет отключена\nпосле любой покупки."; } else if (istw) { return "购买任意计费点\n就可以移除广告"; }
		return "Ads will be removed with\nany purchase you make.";
	}
	public string YES()
	{
		if(isrus) { return "ДА"; } else if (istw) { return "是"; }
		return "YES";
	}
	public string NO()
	{
		if(isrus) { return "НЕТ"; } else if (istw) { return "否"; }
		return "NO";
	}
	public string ImTired(){
		if(isrus){ return "У меня нет сил"; } else if (istw) { return "体力不足"; }
		return "I've lost my lives";
	}
	public string BuyOrWait(){
		if(isrus){ return "отдохни\n\nили\nоплати лечение"; }else if (istw) { return "等待\n\n体力恢复\n还是购买体力"; }
		return "wait\n\nfor next live\nor buy life pack";
	}
	public string OnQuitLevel()
	{
		if(isrus) { return "Вы точно хотите выйти\nи потерять 1 жизнь?"; } else if (istw) { return "退出会扣除一格体力\n确认要退出吗？"; }
		return "Do you really want to\nquit and loose 1 life?";
	}
	public string OnRestartLevel()
	{
		if(isrus) { return "Вы хотите переиграть\nи потерять 1 жизнь?"; } else if (istw) { return "重新开始会扣除一格体力\n确认要重新开始吗？"; }
		return "Do you really want to\nrestart and loose 1 life?";
	}
	/// <summary>
	/// Tests Japanese, Korean, Russian and Chinese in that order, so on a Japanese, Korean or
	/// Russian device that language wins over the always-set Chinese flag.
	/// </summary>
	public string StatusUpdated()
	{
		if(isjp) { return "ステータスがアップデートされました。ウォールに投稿したので、$500获得しました。"; }
		if(isko) { return "상태 업데이트를 완료했습니다. $500 를 획득했습니다."; }
		if(isrus) { return "Новый пост на твоей стене. Получи $500"; }
		if(istw) { return "成功分享状态更新，你已经获得了$500"; }
		return "Status update successfuly posted on your wall, You've just earned $500";
	}
	public string OnceDay()
	{
		if(isjp) { return "一日に一度だけ投稿できます。"; }
		if(isko) { return "하루에 한 번만 포스팅할 수 있습니다"; }
		if(isrus) { return "Можно постить только один раз в день"; }
		if(istw) { return "每天只能分享一次"; }
		return "You may post only once a day";
	}
	public string NoNetwork()
	{
		if(isjp) { return "ネットワークがつながっていません。"; }
		if(isko) { return "네트워크를 확인해 주세요"; }
		if(isrus) { return "Сеть не доступна"; }
		if(istw) { return "网络连接失败"; }
		return "Network is unreachable";
	}
	
	/// <summary>
	/// isAce matters only for Chinese, where false yields an empty string; every other language
	/// returns its ace text either way. The Japanese, Korean and Chinese texts carry a leading
	/// space and a trailing tab.
	/// </summary>
	public string GotAce( bool isAce = true ){
		if(isjp) { return " エースをゲット\t"; }
		else if(isko) { return " 에이스를 획득하였습니다.\t"; }
		else if (istw) {return (isAce?" 获得一张ACE!\t":string.Empty);}
		else if(isrus) { return "Ты получил туз!";}
		else return "You've got the ace";
	}

	public string Twitted()
	{
		if(isjp) { return "ツイッターに投稿しました。$500获得しました。"; }
		if(isko) { return "트윗하셨습니다. $500 를 획득했습니다."; }
		if(isrus) { return "Твит опубликован. Полученно $500"; }
		if(istw) { return "分享成功，获得$500"; }
		return "Twitted succesfully. You've just earned $500";
	}

	/// <summary>
	/// Japanese is not tested here, and the Russian branch returns only an ellipsis.
	/// </summary>
	public string TaToContinue(){
		if(isko){ return "계속하려면 클릭하세요"; }
		else if (istw) { return "点击屏幕继续..."; }
		else if(isrus){ return "..."; }
		return "tap to continue...";
	}

	public string Score()
	{
		if(isko){ return "점수"; }
		else if (istw) { return "得分"; }
		else if(isrus){ return "СЧЕТ"; }
		return "SCORE";
	}
	
	/// <summary>
	/// Japanese and Chinese return the same characters; Korean is not tested in this method.
	/// </summary>
	public string Maximum()
	{
		if(isjp){ return "最大"; }
		else if (istw) { return "最大"; }
		else if(isrus){ return "Максимум"; }
		return "Maximum";
	}
	
	public string Kills()
	{
		if(isko){ return "임무"; }
		else if (istw) { return "关卡"; }
		else if(isrus){ return "убил"; }
		return "kills";
	}
	
	public string TotalMoney()
	{
		if(isko){ return "총 획득한 돈"; }
		else if (istw) { return "总金额"; }
		else if(isrus){ return "Всего денег"; }
		return "Total Money";
	}
	
	public string Time()
	{
		if(isko){ return "시간"; }
		else if (istw) { return "时间"; }
		else if(isrus){ return "время"; }
		return "time";
	}
	
	public string Task()
	{
		if(isko){ return "임무"; }
		else if (istw) { return "关卡"; }
		else if(isrus){ return "УСПЕХ"; }
		return "TASK";
	}
	
	/// <summary>
	/// From here on, most methods test istw before isrus. With istw always set, a Russian device
	/// gets the Chinese text, and only Japanese and Korean, which are tested first, keep their own.
	/// </summary>
	public string Damage()
	{
		if(isjp){ return "ダメージ"; }
		if(isko){ return "데미지"; }
		if(istw) { return "伤害"; }
		if(isrus){ return "Урон"; }
		return "Damage";
	}

	public string FireRate()
	{
		if(isjp){ return "连射速度"; }
		if(isko){ return "연사 속도"; }
		if(istw) { return "开火速度"; }
		if(isrus){ return "Скорость"; }
		return "Fire Rate";
	}

	public string Ammo()
	{
		if(isjp){ return "弾薬"; }
		if(isko){ return "탄약"; }
		if(istw) { return "弹药"; }
		if(isrus){ return "Патрон"; }
		return "Ammo";
	}

	public string Cost()
	{
		if(isjp){ return "コスト"; }
		if(isko){ return "가격"; }
		if(istw) { return "成本"; }
		if(isrus){ return "ЦЕНА"; }
		return "COST";
	}

	public string ExitGame()
	{
		if(isjp){ return " ゲームを终了してもよろしいですか？\t"; }
		if(isko){ return " 게임을 끝내시겠습니까?\t"; }
		if(istw){ return " 您确定要离开游戏吗?\t"; }
		if(isrus){ return "Закрыть игру?"; }
		return "Are you sure to exit game?";
	}

	/// <summary>
	/// This method and the next three rate-prompt texts test Russian before Chinese. Japanese and
	/// Korean are not tested.
	/// </summary>
	public string AskRateApp(){
		if(isrus){return "Если вам понравилась игра, пожайлуста уделите минутку чтобы оценить ее. Спасибо за поддержку!";}
		else if (istw) {return "如果您喜欢我们的游戏，请评价。感谢您的支持！";}
		return "If you enjoy this game, please take a moment to rate it. Thanks for your support!";
	}
	
	public string RateApp(){
		if(isrus){return "Оценить Mafia Rush";}
		else if(istw) {return "评价都市侠盗";}
		return "Rate Mafia Rush";
	}

	public string RemindLater(){
		if(isrus){return "Напомнить мне позже";}
		else if(istw) {return "下次再说";}
		return "Remind me later";
	}

	public string NoRate(){
		if(isrus){return "Нет, спасибо!";}
		else if(istw) {return "不了，谢谢";}
		return "No, thanks";
	}

	public string ResetGame()
	{
		if(isjp){ return "ゲームの进行状况、お金、武器をすべてリセットしてもよろしいですか？"; }
		if(isko){ return "돈과 무기 등 모든 게임을 초기화 하시겠습니까?"; }
		if(istw){ return "您确定要将您所有的游戏进度、金钱以及武器归零吗?"; }
		if(isrus){ return "Сбросить прогресс игры, деньги и оружия?"; }
		return "Do you want to reset all game progress, money and weapons?";
	}

	public string Robbery()
	{
		if(isjp){ return "强盗"; }
		if(isko){ return "강탈"; }
		if(istw) { return "江洋大盗"; }
		if(isrus){ return "Ограбление"; }
		return "Robbery";
	}

	public string Defend()
	{
		if(isjp){ return "ディフェンス"; }
		if(isko){ return "방어"; }
		if(istw) { return "防御战"; }
		if(isrus){ return "Защита"; }
		return "Defend";
	}

	public string Attack()
	{
		if(isjp){ return "アタック"; }
		if(isko){ return "공격"; }
		if(istw) { return "全面进攻"; }
		if(isrus){ return "Атака"; }
		return "Attack";
	}
	
	public string Survival()
	{
		if(isjp){ return "サバイバル"; }
		if(isko){ return "생존"; }
		if(istw) { return "我要活下去"; }
		if(isrus){ return "Выжить"; }
		return "Survival";
	}

	public string Endless()
	{
		if(isjp){ return "エンドレス"; }
		if(isko){ return "무한"; }
		if(istw) { return "永无止尽"; }
		if(isrus){ return "Хардкор"; }
		return "Endless";
	}


	public string RoberryTask()
	{
		// The lookup runs before any language test, so it needs a valid level for every language.
		// curentLevelNumber counts from 1, so level 1 reads index 0 of the current mode's table.
		// Only the Russian and English texts use the count.
		int bags = GameCalculator.levels_params[ Game.gameMode ][ Level.curentLevelNumber-1 ].bags;
		if(isjp){ return "金を盗んで生き残れ。";}
		if(isko){ return "돈가방을 획득하고 살아남으세요.";}
		if(istw){ return "好好去抢一些钱回来吧!";}
		// Russian picks the noun form by count. Below 5, for example 3, it uses "мешка"; at 5 or
		// above, for example 7, it uses "мешков".
		if(isrus){ return bags<5 ? "Укради "+bags+" мешка с деньгами и выживи":"Укради "+bags+" мешков с деньгами и выживи";}
		return "Get "+bags+" money bags and stay alive.";
	}

	public string DefendTask()
	{
		// Uses the same level lookup and the same count-based Russian noun form as RoberryTask.
		int bags = GameCalculator.levels_params[ Game.gameMode ][ Level.curentLevelNumber-1 ].bags;
		if(isjp){ return "金を守りながら生き残れ。";}
		if(isko){ return "돈가방을 지키고 살아남으세요.";}
		if(istw){ return "别让敌人轻易抢走你的钱!";}
		if(isrus){ return bags<5 ? "Защити "+bags+" мешка с деньгами и выживи":"Защити "+bags+" мешков с деньгами и выживи";}
		return "Defend "+bags+" money bags and stay alive.";
	}

	public string AttackTask()
	{
		if(isjp){ return "爆薬を见つけて现金输送车を破壊しろ。";}
		if(isko){ return "폭탄을 찾아 현금수송차량을 폭파하세오."; }
		if(istw) { return "找出藏起来的C4炸药，搞定那些运钞车"; }
		if(isrus){ return "Найди взрывчатку и заминируй инкасатор"; }
		return "Find C4 and destroy the Money Truck";
	}
	
	public string SuvivalTask()
	{
		// The wave numbers come from EnemyEmmiter statics at call time, so a caller must fetch
		// this text again to show a new wave.
		if(isjp){ return "最后まで生き残れ。\nWave "+EnemyEmmiter.curentWave+" of "+EnemyEmmiter.totalwaves; }
		if(isko){ return "살아남으세요 \nWave  "+ EnemyEmmiter.curentWave+" of "+EnemyEmmiter.totalwaves; }
		if(istw){ return "试着活下去吧…. \n第 "+EnemyEmmiter.curentWave+"波，共 "+EnemyEmmiter.totalwaves+"波"; }
		if(isrus){ return "На выживание. Волна "+EnemyEmmiter.curentWave+" из "+EnemyEmmiter.totalwaves; }
		return "Try to survive\nWave "+EnemyEmmiter.curentWave+" of "+EnemyEmmiter.totalwaves;
	}


	public string EndlessTask()
	{
		// Only the Russian and English texts include the current wave number.
		if(isjp){ return "最后まで生き残れ。"; }
		if(isko){ return "살아남으세요"; }
		if(istw){ return "试着活下去吧…."; }
		if(isrus){ return "Постарайся выжить как можно дольше \nВолна "+EnemyEmmiter.curentWave; }
		return "Just try to survive \nWave "+EnemyEmmiter.curentWave;
	}

	public string MisionColmpleted()
	{
		// Writes a console log on every call, apart from the text it returns.
		Debug.Log("MisionColmpleted");
		if(isjp){ return "任务完了!"; }
		if(isko){ return "미션 완료!"; }
		if(istw){ return "任务完成!"; }
		if(isrus){ return "Задание выполнено"; }
		return "Mission Completed";
	}

	public string MissionFailed()
	{
		Debug.Log("MissionFailed");
		if(isjp){ return "任务失败"; }
		if(isko){ return "미션 실패"; }
		if(istw){ return "任务失败"; }
		if(isrus){ return "Это провал"; }
		return "Mission Failed";
	}

	public string CanBuy()
	{
		if(isjp){ return " アジトでは强力な武器が购入できるぞ"; }
		if(isko){ return "아지트에서 더욱 강력한 무기를 구매할 수 있습니다."; }
		if(istw){ return "在藏身处中可以买到威力更强大的武器"; }
		if(isrus){ return "Ты можешь купить более мощное оруже в магазине"; }
		return "You can buy powerful weapons in the hideout";
	}

	public string TryAgain()
	{
		if(isjp){ return "もう一度プレイ"; }
		if(isko){ return "다시 도전하세요."; }
		if(istw){ return "再试一次"; }
		if(isrus){ return "Просто попробуй еще раз"; }
		return "Just try again";
	}

	#endregion messages

	/// <summary>
	/// Compares wname exactly and case-sensitively with fixed keys. An unknown key, or a known key
	/// whose languages don't match any set flag, falls through to return wname unchanged. The flag
	/// order differs per key; for example, Grenades tests Korean before Japanese.
	/// </summary>
	public string WeaponName( string wname ){

		if(wname=="Sentrygun" )
		{
			if(isjp) { return "セントリーガン";}
			if(isko) { return "자동기관총"; }
			if(istw) {return "机枪";}
			if(isrus){ return "Турель"; }
		}

		if(wname =="Mines" )
		{
			if(isjp) { return "地雷";}
			if(isko) { return "지뢰"; }
			if(istw) {return "地雷";}
			if(isrus){ return "Мины"; }
		}
		if(wname == "Dynamite")
		{
			if(isjp) { return "ダイナマイト";}
			if(isko) { return "다이너마이트"; }
			if(istw) {return "炸药";}
			if(isrus){ return "Динамит"; }
		}
		
		if(wname =="Grenades" )
		{
			if(isko) { return "수류탄"; }
			if(isjp) { return "手りゅう弾"; }
			if(istw) {return "手榴弹";}
			if(isrus){ return "Гранаты"; }
		}

		if(wname =="Magnum" )
		{
			if(isko) { return "매그넘"; }
			if(isjp) { return "マグナム"; }
			if(istw) {return "麦格农";}
			if(isrus){ return "Магнум"; }
		}
		
		if(wname =="Shotgun" )
		{
			if(isko) { return "샷건"; }
			if(isjp) { return "ショットガン"; }
			if(istw) {return "霰弹枪";}
			if(isrus){ return "Шотган"; }
		}

		if(wname =="TommyGun" )
		{
			if(isko) { return "기관총"; }
			if(isjp) { return "トミーガン"; }
			if(istw) {return "冲锋枪";}
			if(isrus){ return "Томми-ган"; }
		}
		
		if(wname == "RocketLauncher" )
		{
			if(isko) { return "로켓 런처"; }
			if(isjp) { return "ロケットランチャー"; }
			if(istw) {return "火箭筒";}
			if(isrus){ return "Гранатомет"; }
		}
		
		if(wname =="Flamethrower"  )
		{
			if(isjp) { return "火炎放射器";}
			if(isko) { return "화염방사기"; }
			if(istw) {return "火焰喷射器";}
			if(isrus){ return "Огнемет"; }
		}

		return wname;
	}
	
	/// <summary>
	/// Clearing the static lets the next Instance read build a fresh object and read the device
	/// language again.
	/// </summary>
	void OnDestroy(){
		instance = null;
	}
}
