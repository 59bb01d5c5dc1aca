/*
 * Loads the emoticon data once into static tables. Initialize opens the embedded resource set and
 * fills hsNameTable with each emoticon name and the text codes typed for it. It fills hsIconTable
 * with each name and its image, then builds two parallel lists for display. The name list is the
 * name-table keys without exceptionEmotKeys, sorted; the icon list holds, at the same index, the
 * images for each of those names. All state is static, so Initialize must run before any property
 * is read, and every instance returned by Instance reads the same tables.
 */
using System;
using System.Collections;
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace Alteno.Framework
{
	/// <summary>
	/// Holds no per-instance data; the instance properties only hand out the static tables, so they
	/// return null until Initialize has run.
	/// </summary>
	public class EmoticonsManager
	{
		/// <summary>
		/// Base name of the embedded resource set that ReadImage looks images up in; it must match
		/// the manifest resource name without its .resources suffix.
		/// </summary>
		const string RESOURCE_PATH = "Alteno.Resources.EmotIcons";
		/// <summary>
		/// Maps each emoticon name to a string array of the text codes typed for it, e.g. the
		/// smiley name maps to ":)", ":-)", ":=)" and "(smile)".
		/// </summary>
		private static Hashtable hsNameTable = null;
		/// <summary>
		/// Maps each string held by a static field of KeyEmotNames to a one-element Image array
		/// read from the resources.
		/// </summary>
		private static Hashtable hsIconTable = null;

		/// <summary>
		/// Set in Initialize before CreateIconTable runs, because ReadImage calls it for every
		/// image.
		/// </summary>
		private static System.Resources.ResourceManager resourceManager = null;
		/// <summary>
		/// Filled lazily by Instance on first access.
		/// </summary>
		private static EmoticonsManager emoticonsManager = null;

		/// <summary>
		/// Sorted name-table keys without the exception keys; entry i here names the images at
		/// entry i of emotIconList.
		/// </summary>
		private static ArrayList emotNameList = null;
		/// <summary>
		/// Image arrays in the same order as emotNameList; both lists are built together in
		/// Initialize and have the same length.
		/// </summary>
		private static ArrayList emotIconList = null;

		//皆為 IM 定義語法
		private static string[] exceptionEmotKeys = new string[]{
			"emoticon-0172-mooning",
			"emoticon-0177-toivo",
			"emoticon-0173-middlefinger",
			"emoticon-0135-makeup",
			"emoticon-0174-bandit",
			"emoticon-0179-headbang",
			"emoticon-0175-drunk",
			"emoticon-0178-rock",
			"emoticon-0176-smoke",
			"emoticon-0180-bug",
			"emoticon-0181-fubar",
			"emoticon-0182-poolparty"
		};
		

		/// <summary>
		/// 建構式
		/// </summary>
		public EmoticonsManager()
		{
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public static void Initialize()
		{
			// Resources are looked up in the assembly that contains this class, not in the one
			// that calls Initialize.
			Assembly asmblyExe = Assembly.GetExecutingAssembly();
			// Must be assigned before CreateIconTable, which reads images through ReadImage.
			resourceManager = new System.Resources.ResourceManager(RESOURCE_PATH, asmblyExe);

			// Initialize must run only once: the tables are reused when not null, and a second
			// call would add the same names again, making Hashtable.Add throw ArgumentException.
			CreateNameTable();
			CreateIconTable();

			// Copies the keys into a new list, so the removing and sorting below leave hsNameTable
			// itself unchanged.
			emotNameList = new ArrayList(hsNameTable.Keys);
			
			//移除一些不可先的key
			for(int i=0; i<exceptionEmotKeys.Length; i++)
			{
				// An exception key that is not a name-table key is skipped, so the list may lose
				// fewer entries than exceptionEmotKeys has.
				if(emotNameList.IndexOf(exceptionEmotKeys[i]) != -1)
				{
					// The removed names stay in hsNameTable; only the display lists leave them
					// out.
					emotNameList.Remove(exceptionEmotKeys[i]);
				}
			}
			// Sorts with the default string comparer, so the display order follows the name
			// strings, not the order in which CreateNameTable adds them.
			emotNameList.Sort();

			// Rebuilt from scratch so its order follows the sorted name list.
			emotIconList = new ArrayList();

			// Walks the sorted names index by index, so emotIconList[i] always belongs to
			// emotNameList[i].
			for(int i=0; i<emotNameList.Count; i++)
			{
				// A name with no entry in hsIconTable adds null here instead of throwing, since
				// the Hashtable indexer returns null for a missing key.
				emotIconList.Add((Image[])hsIconTable[(string)emotNameList[i]]);
			}			
		}

		/// <summary>
		/// 存取 Instance
		/// </summary>
		public static EmoticonsManager Instance
		{
			get
			{
				// Created on first use; the instance only forwards to static fields, so every
				// instance sees the same data.
				if(emoticonsManager == null)
					emoticonsManager = new EmoticonsManager();
				return emoticonsManager;
			}
		}

		/// <summary>
		/// 存取 HsNameTable
		/// </summary>
		public Hashtable HsNameTable
		{
			// Returns the stored table itself, so changes made through it are seen by every other
			// reader.
			get { return hsNameTable;}
		}

		/// <summary>
		/// 存取 HsIconTable
		/// </summary>
		public Hashtable HsIconTable
		{
			get { return hsIconTable;}
		}

		/// <summary>
		/// 存取 EmotNameList
		/// </summary>
		public ArrayList EmotNameList
		{
			get { return emotNameList;}
		}

		/// <summary>
		/// 存取 EmotIconList
		/// </summary>
		public ArrayList EmotIconList
		{
			get { return emotIconList;}
		}

		/// <summary>
		/// 讀表情的圖檔
		/// </summary>
		/// <param name="resourcename">圖檔檔名</param>
		/// <returns>Image 陣列</returns>
		private static Image[] ReadImage(string resourcename)
		{
			// ResourceManager.GetObject returns null when no resource has this name, so the array
			// can hold a null image; the cast throws if the resource is not an Image.
			Image[] myImage =  new Image[] { (Image) resourceManager.GetObject(resourcename) };
			return myImage;
		}

		/// <summary>
		/// 建立 hsIconTable Hash表
		/// </summary>
		private static void CreateIconTable()
		{
			// Reuses an existing table, so a repeated call keeps earlier entries and adds only
			// names not yet present.
			if(hsIconTable == null)
				hsIconTable = new Hashtable();

			string nameFile = "";
			// Reflection over the public fields of KeyEmotNames, so each public static field there
			// becomes a resource name to load.
			FieldInfo[] fi = typeof( KeyEmotNames ).GetFields();
			foreach( FieldInfo f in fi )
			{
				// Instance fields are skipped; only static fields yield a value without an object.
				if(f.IsStatic)
				{
					// For a static field the argument to GetValue is ignored; the value must be a
					// string or the cast throws InvalidCastException.
					nameFile = (string) f.GetValue(f);
					// Two fields holding the same string load the image once instead of making Add
					// throw on the duplicate key.
					if (!hsIconTable.ContainsKey(nameFile))
						hsIconTable.Add(nameFile, ReadImage(nameFile));	
				}
			}
		}

		/// <summary>
		/// 建立 hsNameTable Hash表
		/// </summary>
		private static void CreateNameTable()
		{
			// Every entry below goes in through Add, so a name already in the table throws
			// ArgumentException; the KeyEmotNames constants used here must also be distinct from
			// one another.
			if (hsNameTable == null)
				hsNameTable = new Hashtable();
			//微笑  Smiley						-0010
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SMILEY, 
				new string [] {":)", ":-)", ":=)", "(smile)"});
			//以表示難過 Sad Face
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SAD_FACE, 
				new string [] {":(", ":-(", ":=(", "(sad)"});
			//大笑 Big Smiley
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BIG_SMILEY, 
				new string [] {":D", ":-D", ":=D", ":d", ":-d", ":=d", "(laugh)"});
			//自以為很酷 Cool Smiley
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_COOL_SMILEY, 
				new string [] {"8)", "8-)", "8=)", "B)","B-)", "B=)", "(cool)"});
			//吃驚 Surprised ?!
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SURPRISED, 
				new string [] {":O", ":-O", ":=O", ":o", ":-o", ":=o", "(surprised)"});
			//眨眨眼 Winding
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_WINDING, 
				new string [] {";)", ";-)", ";=)", "(wink)"});
			//哭著 Crying Face
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_CRYING_FACE, 
				new string [] {";(", ";-(", ";=(", "(cry)"});
			//冒冷汗 Sweating
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SWEATING, 
				new string [] {"(sweat)", "(:|"});
			//覺得可笑的 Speechless
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SPEECHLESS, 
				new string [] {":|", ":-|", ":=|", "(speechless)"});
			//親吻 Kiss
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_KISS, 
				new string [] {":*", ":-*", ":=*", "(kiss)"});
			//吐舌頭 Tongue Out
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_TONGUE_OUT, 
				new string [] {":P", ":-P", ":=P", ":p", ":-p", ":=p", "(tongueout)"});
			//臉紅 Blush
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BLUSH, 
				new string [] {"(blush)", ":$", ":-$", ":=$", ":\">"});
			//想著 Wondering
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_WONDERING,
				new string [] {":^)", "(wonder)"});
			//想睡 Sleepy
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SLEEPY, 
				new string [] {"|-)", "I-)", "I=)", "(snooze)"});
			//沮喪 Dull
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DULL, 
				new string [] {"|-(", "|(", "|=(", "(dull)"});
			//在戀愛 In love
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_IN_LOVE, 
				new string [] {"(inlove)"});
			//壞笑 Evil Grin
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_EVIL_GRIN, 
				new string [] {"]:)", ">:)", "(grin)"});
			//說話 Talking
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_TALKING, 
				new string [] {"(talk)"});
			//打哈欠 Yawn
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_YAWN, 
				new string [] {"(yawn)"});
			//噁心 Puking
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_PUKING, 
				new string [] {"(puke)", ":&", ":-&", ":=&"});
			//唉呦～on my god
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DOH, 
				new string [] {"(doh)"});
			//生氣 Angry
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_ANGRY, 
				new string [] {":@", ":-@", ":=@", "x(", "x-(", "x=(", "X(", "X-(", "X=(", "(angry)"});
			//不是我幹的 It wasn't me
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_IT_WASNT_ME, 
				new string [] {"(wasntme)"});
			//慶祝 Party
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_PARTY, 
				new string [] {"(party)"});
			//擔心 Worried
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_WORRIED, 
				new string [] {":S", ":s", ":-s", ":-S", ":=s", ":=S)", "(worry)"});
			//確定啊??/
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_Mmmmm, 
				new string [] {"(mm)", "(mmm)", "(mmmm)"});
			//自己是書呆唷 Nerdy
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_NERDY, 
				new string [] {"8-|", "B-|", "8|", "B|", "8=|", "B=|", "(nerd)" });
			//保密到家 Lips Sealed
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_LIPS_SEALED, 
				new string [] {":x", ":-x", ":X", ":-X", ":#", ":-#", ":=x", ":=X", ":=#"});
			//揮手 Hi
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_HI, 
				new string [] {"(hi)"});
			//靠靠靠  Call
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_CALL,
				new string [] {"(call)"});
			//死惡魔 Devil
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DEVIL, 
				new string [] {"(devil)"});
			//笑天使 Angel
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_ANGEL, 
				new string [] {"(angel)"});
			//嫉妒 Envy
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_ENVY, 
				new string [] {"(envy)"});
			//等待 Wait
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_WAIT, 
				new string [] {"(wait)"});
			//將擁抱熊熊 Hug
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_HUG,
				new string [] {"(hug)","(bear)"});
			//打扮打扮  Make Up
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MAKE_UP, 
				new string [] {"(makeup)","(kate)"});
			//抓狂  Giggle
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_GIGGLE, 
				new string [] {"(chuckle)","(giggle)"});
			//鼓掌 Clapping
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_CLAPPING, 
				new string [] {"(clap)"});
			//思考著  Thinking
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_THINKING, 
				new string [] {"(think)",":-?",":?",":=?"});
			//鞠躬 Bowing
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BOWING, 
				new string [] {"(bow)"});
			//大笑～～ ROLF
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_ROFL, 
				new string [] {"(rofl)"});
			//鬆一大口氣 Whew
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_WHEW, 
				new string [] {"(whew)"});
			//快樂 Happy
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_HAPPY,
				new string [] {"(happy)"});
			//聳肩 Smirking
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SMIRKING, 
				new string [] {"(smirk)"});
			//點頭 Nodding
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_NODDING, 
				new string [] {"(nod)"});
			//搖頭 Shake
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SHAKE, 
				new string [] {"(shake)"});
			//揍人 Punch
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_PUNCH, 
				new string [] {"(punch)"});
			//惡劣的性格 Emo 
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_EMO, 
				new string [] {"(emo)"});
			//謝謝 Y/N 
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_YES, 
				new string [] {"(y)","(Y)","(ok)","(yes)"});
			// Counterpart to the YES entry; both letter cases of the short code are listed as
			// separate strings.
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_NO, 
				new string [] {"(n)","(N)","(no)"});
			// Has a single text code, like most of the object entries.
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_HANDSHAKE, 
				new string [] {"(handshake)"});
			// Maps two codes, the long form and a two-letter short form, to the same name.
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SKYPE, 
				new string [] {"(skype)","(ss)"});
			//心 Heart
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_HEART, 
				new string [] {"(h)","(H)","(l)","(L)","(heart)","(love)"});
			//心碎 Broken Heart
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BROKEN_HEART, 
				new string [] {"(u)", "(U)", "(brokenheart)"});
			//郵遞箱 Mail 
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MAIL, 
				new string [] {"(e)", "(m)", "(mail)"});
			//花 Flower
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_FLOWER, 
				new string [] {"(F)", "(f)", "(flower)"});
			//下雨 Raining
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_RAINING, 
				new string [] {"(rain)", "(st)", "(london)"});
			//太陽 Sun
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SUN, 
				new string [] {"(sun)"});
			//時鐘 Time/Clock
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_TIME, 
				new string [] {"(o)","(O)","(time)","(clock)"});
			//音樂 Music
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MUSIC, 
				new string [] {"(music)"});
			//電影 Movie
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MOVIE, 
				new string [] {"(~)", "(film)", "(movie)"});
			//手機 Phone
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_PHONE, 
				new string [] {"(mp)", "(ph)", "(phone)" });
			//咖啡 Coffee
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_COFFEE, 
				new string [] {"(coffee)"});
			//披薩 Pizza
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_PIZZA, 
				new string [] {"(pi)", "(pizza)"});
			//錢 Cash
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_CASH, 
				new string [] {"(cash)", "(mo)", "($)"});
			//強壯 Muscle
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MUSCLE, 
				new string [] {"(flex)", "(muscle)"});
			//蛋糕 Cake
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_CAKE, 
				new string [] {"(^)", "(cake)"});
			//啤酒 Beer
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BEER, 
				new string [] {"(beer)"});
			//飲料 Drink
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DRINK, 
				new string [] {"(d)", "(D)", "(drink)"});
			//跳舞 Dancing
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DANCING, 
				new string [] {"(dance)", "\\o/", "\\:D/", "\\:d/"});
			//超帥 Ninja
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_NINJA, 
				new string [] {"(ninja)"});
			//星 Star
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_STAR, 
				new string [] {"(*)", "(star)"});

			//無言的抗議
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_MOONING, 
				new string [] {"(mooning)"});
			//白目
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_FINGER, 
				new string [] {"(finger)"});
			//缺許多笑料的搞笑者
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BANDIT, 
				new string [] {"(bandit)"});
			//酒後亂打人
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_DRUNK, 
				new string [] {"(drunk)"});
			//抽菸引人瘋
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SMOKING, 
				new string [] {"(smoke)", "(smoking)", "(ci)"});
			//頭腦殘障
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_TOIVO, 
				new string [] {"(toivo)"});
			//聽岩石吵不完
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_ROCK, 
				new string [] {"(rock)"});
			//敲打腦袋
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BANGING_HEAD,
				new string [] {"(headbang)", "(banghead)"});
			//喝啤酒好會拉
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_POOL_PARTY, 
				new string [] {"(poolparty)", "(hrv)"});
			//平靜的符號著魔
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_SWEARING,
				new string [] {"(swear)"});
			//沒救了你咧
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_BUG,
				new string [] {"(bug)"});
			//下場很慘
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_FUBAR,
				new string [] {"(fubar)"});
			//看著我破洞
			hsNameTable.Add(KeyEmotNames.EMOT_NAME_TMI,
				new string [] {"(tmi)"});

		}
	}
}
