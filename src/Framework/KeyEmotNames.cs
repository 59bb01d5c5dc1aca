/*
 * Supplies a fixed catalogue of emoticon identifiers as public static string fields, one per
 * expression, so other code can refer to a field instead of repeating the literal text. Every
 * value has the same shape: the prefix "emoticon-", a four-digit number and a lowercase word. The
 * numbers 0100 to 0184 each occur exactly once across the 85 fields. Because the fields are static
 * but neither const nor readonly, an assignment anywhere changes the value every reader sees for
 * the rest of the process.
 */
namespace Alteno.Framework
{
     /// <summary>
     /// Has no instance members, so it is used only through its static fields, and creating an
     /// instance gives nothing extra.
     /// </summary>
     public class KeyEmotNames
     {
          #region public

          /// <summary>
          /// Worked example of the value shape: "emoticon-0100-smile" splits on hyphens into
          /// "emoticon", the number "0100" and the word "smile". The number is zero-padded to four
          /// digits, so sorting these strings as text orders them by number.
          /// </summary>
          public static string EMOT_NAME_SMILEY = "emoticon-0100-smile";
          public static string EMOT_NAME_SAD_FACE = "emoticon-0101-sadsmile";
          public static string EMOT_NAME_BIG_SMILEY = "emoticon-0102-bigsmile";
          public static string EMOT_NAME_COOL_SMILEY = "emoticon-0103-cool";
          public static string EMOT_NAME_SURPRISED = "emoticon-0104-surprised";
          /// <summary>
          /// The field name and the word inside the string need not match: this one ends in "wink",
          /// so code that parses or matches the word must use the string, not the field name.
          /// </summary>
          public static string EMOT_NAME_WINDING = "emoticon-0105-wink";
          public static string EMOT_NAME_CRYING_FACE = "emoticon-0106-crying";
          public static string EMOT_NAME_SWEATING = "emoticon-0107-sweating";
          public static string EMOT_NAME_SPEECHLESS = "emoticon-0108-speechless";
          public static string EMOT_NAME_KISS = "emoticon-0109-kiss";
          public static string EMOT_NAME_TONGUE_OUT = "emoticon-0110-tongueout";
          public static string EMOT_NAME_BLUSH = "emoticon-0111-blush";
          public static string EMOT_NAME_WONDERING = "emoticon-0112-wondering";
          public static string EMOT_NAME_SLEEPY = "emoticon-0113-sleepy";
          public static string EMOT_NAME_DULL = "emoticon-0114-dull";
          public static string EMOT_NAME_IN_LOVE = "emoticon-0115-inlove";
          public static string EMOT_NAME_EVIL_GRIN = "emoticon-0116-evilgrin";
          public static string EMOT_NAME_TALKING = "emoticon-0117-talking";
          public static string EMOT_NAME_YAWN = "emoticon-0118-yawn";
          public static string EMOT_NAME_PUKING = "emoticon-0119-puke";
          public static string EMOT_NAME_DOH = "emoticon-0120-doh";
          public static string EMOT_NAME_ANGRY = "emoticon-0121-angry";
          public static string EMOT_NAME_IT_WASNT_ME = "emoticon-0122-itwasntme";
          public static string EMOT_NAME_PARTY = "emoticon-0123-party";
          public static string EMOT_NAME_WORRIED = "emoticon-0124-worried";
          /// <summary>
          /// Field names are upper case with underscores except this one, which keeps mixed case,
          /// so any code looking a field up by its name must match it exactly.
          /// </summary>
          public static string EMOT_NAME_Mmmmm = "emoticon-0125-mmm";
          public static string EMOT_NAME_NERDY = "emoticon-0126-nerd";
          public static string EMOT_NAME_LIPS_SEALED = "emoticon-0127-lipssealed";
          public static string EMOT_NAME_HI = "emoticon-0128-hi";
          public static string EMOT_NAME_CALL = "emoticon-0129-call";
          public static string EMOT_NAME_DEVIL = "emoticon-0130-devil";
          public static string EMOT_NAME_ANGEL = "emoticon-0131-angel";
          public static string EMOT_NAME_ENVY = "emoticon-0132-envy";
          public static string EMOT_NAME_WAIT = "emoticon-0133-wait";
          /// <summary>
          /// Another mismatch between name and value: the value ends in "bear", not in a word from
          /// the field name.
          /// </summary>
          public static string EMOT_NAME_HUG = "emoticon-0134-bear";
          public static string EMOT_NAME_MAKE_UP = "emoticon-0135-makeup";
          public static string EMOT_NAME_GIGGLE = "emoticon-0136-giggle";
          public static string EMOT_NAME_CLAPPING = "emoticon-0137-clapping";
          public static string EMOT_NAME_THINKING = "emoticon-0138-thinking";
          public static string EMOT_NAME_BOWING = "emoticon-0139-bow";
          public static string EMOT_NAME_ROFL = "emoticon-0140-rofl";
          public static string EMOT_NAME_WHEW = "emoticon-0141-whew";
          public static string EMOT_NAME_HAPPY = "emoticon-0142-happy";
          public static string EMOT_NAME_SMIRKING = "emoticon-0143-smirk";
          public static string EMOT_NAME_NODDING = "emoticon-0144-nod";
          public static string EMOT_NAME_SHAKE = "emoticon-0145-shake";
          public static string EMOT_NAME_PUNCH = "emoticon-0146-punch";
          public static string EMOT_NAME_EMO = "emoticon-0147-emo";
          public static string EMOT_NAME_YES = "emoticon-0148-yes";
          public static string EMOT_NAME_NO = "emoticon-0149-no";
          public static string EMOT_NAME_HANDSHAKE = "emoticon-0150-handshake";
          public static string EMOT_NAME_SKYPE = "emoticon-0151-skype";
          public static string EMOT_NAME_HEART = "emoticon-0152-heart";
          public static string EMOT_NAME_BROKEN_HEART = "emoticon-0153-brokenheart";
          public static string EMOT_NAME_MAIL = "emoticon-0154-mail";
          public static string EMOT_NAME_FLOWER = "emoticon-0155-flower";
          public static string EMOT_NAME_RAINING = "emoticon-0156-rain";
          public static string EMOT_NAME_SUN = "emoticon-0157-sun";
          public static string EMOT_NAME_TIME = "emoticon-0158-time";
          public static string EMOT_NAME_MUSIC = "emoticon-0159-music";
          public static string EMOT_NAME_MOVIE = "emoticon-0160-movie";
          public static string EMOT_NAME_PHONE = "emoticon-0161-phone";
          public static string EMOT_NAME_COFFEE = "emoticon-0162-coffee";
          public static string EMOT_NAME_PIZZA = "emoticon-0163-pizza";
          public static string EMOT_NAME_CASH = "emoticon-0164-cash";
          public static string EMOT_NAME_MUSCLE = "emoticon-0165-muscle";
          public static string EMOT_NAME_CAKE = "emoticon-0166-cake";
          public static string EMOT_NAME_BEER = "emoticon-0167-beer";
          public static string EMOT_NAME_DRINK = "emoticon-0168-drink";
          public static string EMOT_NAME_DANCING = "emoticon-0169-dance";
          public static string EMOT_NAME_NINJA = "emoticon-0170-ninja";
          public static string EMOT_NAME_STAR = "emoticon-0171-star";
          public static string EMOT_NAME_MOONING = "emoticon-0172-mooning";
          /// <summary>
          /// The word in the value is "middlefinger", longer than the field name's FINGER.
          /// </summary>
          public static string EMOT_NAME_FINGER = "emoticon-0173-middlefinger";
          public static string EMOT_NAME_BANDIT = "emoticon-0174-bandit";
          public static string EMOT_NAME_DRUNK = "emoticon-0175-drunk";
          public static string EMOT_NAME_SMOKING = "emoticon-0176-smoke";
          public static string EMOT_NAME_TOIVO = "emoticon-0177-toivo";
          public static string EMOT_NAME_ROCK = "emoticon-0178-rock";
          public static string EMOT_NAME_BANGING_HEAD = "emoticon-0179-headbang";
          /// <summary>
          /// Declaration order stops following the numbers here: 0182 and 0183 come before 0180 and
          /// 0181, so reading the list top to bottom does not give ascending numbers.
          /// </summary>
          public static string EMOT_NAME_POOL_PARTY = "emoticon-0182-poolparty";
          public static string EMOT_NAME_SWEARING = "emoticon-0183-swear";
          public static string EMOT_NAME_BUG = "emoticon-0180-bug";
          public static string EMOT_NAME_FUBAR = "emoticon-0181-fubar";
          /// <summary>
          /// 0184 is the highest number in use, and no number between 0100 and 0184 is skipped.
          /// </summary>
          public static string EMOT_NAME_TMI = "emoticon-0184-tmi";

          #endregion
     }
}
