/*
 * Holds one row of a card and achievement table as 23 typed fields, which the constructor fills
 * from raw cell strings. ACHNO becomes an int and VAL1, VAL2 and BASE become floats. Every other
 * column is stored as given. Values are read back as text, either by column position through the
 * indexer and GetStringDataByIndex or by header name through GetStringData. Both switches and
 * ToString follow the same column order, so adding a column means updating the fields, the
 * constructor, Length, both switches and ToString together.
 */
using System.Globalization;
namespace GoogleFu{
	[System.Serializable]
	public class BBBopGameCardsRow {
		public int _ACHNO;
		public string _ACHIEVEMENT;
		public string _ACTION;
		public string _OBJECT;
		public string _VAL0;
		public string _REF0;
		public string _DIFFICULTY;
		/// <summary>
		/// The trailing underscore matches the header "GCACHIEVEMENTID.", which is the name
		/// GetStringData and ToString use for this column.
		/// </summary>
		public string _GCACHIEVEMENTID_;
		public string _ARTACHIEVEMENTICON;
		public string _RARITYCOUNTREF;
		public string _RARITY;
		public string _ABILITYEN;
		/// <summary>
		/// VAL1, VAL2 and BASE are the only float columns, and ACHNO above is the only int column.
		/// All the rest stay strings.
		/// </summary>
		public float _VAL1;
		public float _VAL2;
		public float _BASE;
		public string _CATEGORY;
		public string _ALBUMCODE;
		public string _PACK;
		public string _TYPE;
		public string _RANK;
		public string _MAINIMAGEFILENAME;
		public string _CARDNAME;
		/// <summary>
		/// This field is reached through the header "ZH-CN", which has a hyphen where the field
		/// name has an underscore.
		/// </summary>
		public string _ZH_CN;

		/// <summary>
		/// Arguments arrive in column order, matching indices 0 to 22 of GetStringDataByIndex. A
		/// numeric cell that fails to parse is logged, and its field keeps the default 0 instead of
		/// throwing, so one bad cell does not stop the row from being built.
		/// </summary>
		public BBBopGameCardsRow(string __ACHNO, string __ACHIEVEMENT, string __ACTION, string __OBJECT, string __VAL0, string __REF0, string __DIFFICULTY, string __GCACHIEVEMENTID_, string __ARTACHIEVEMENTICON, string __RARITYCOUNTREF, string __RARITY, string __ABILITYEN, string __VAL1, string __VAL2, string __BASE, string __CATEGORY, string __ALBUMCODE, string __PACK, string __TYPE, string __RANK, string __MAINIMAGEFILENAME, string __CARDNAME, string __ZH_CN){
			int __ACHNO_out;
			// This parse uses the current culture and plain integer syntax, so "12" gives 12,
			// while "12.0" or an empty cell fails and leaves _ACHNO at 0.
			if(int.TryParse(__ACHNO, out __ACHNO_out)){
				_ACHNO = __ACHNO_out;
			}
			else{
				UnityEngine.Debug.LogError("Failed To Convert ACHNO string: " + __ACHNO + " to int");
			}
			_ACHIEVEMENT = __ACHIEVEMENT;
			_ACTION = __ACTION;
			_OBJECT = __OBJECT;
			_VAL0 = __VAL0;
			_REF0 = __REF0;
			_DIFFICULTY = __DIFFICULTY;
			_GCACHIEVEMENTID_ = __GCACHIEVEMENTID_;
			_ARTACHIEVEMENTICON = __ARTACHIEVEMENTICON;
			_RARITYCOUNTREF = __RARITYCOUNTREF;
			_RARITY = __RARITY;
			_ABILITYEN = __ABILITYEN;
			float __VAL1_out;
			// The sheet writes dotted decimals, so they are read the same in every culture.
			if(float.TryParse(__VAL1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __VAL1_out)){
				_VAL1 = __VAL1_out;
			}
			else{
				UnityEngine.Debug.LogError("Failed To Convert VAL1 string: " + __VAL1 + " to float");
			}
			float __VAL2_out;
			if(float.TryParse(__VAL2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __VAL2_out)){
				_VAL2 = __VAL2_out;
			}
			else{
				UnityEngine.Debug.LogError("Failed To Convert VAL2 string: " + __VAL2 + " to float");
			}
			float __BASE_out;
			if(float.TryParse(__BASE, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out __BASE_out)){
				_BASE = __BASE_out;
			}
			else{
				UnityEngine.Debug.LogError("Failed To Convert BASE string: " + __BASE + " to float");
			}
			_CATEGORY = __CATEGORY;
			_ALBUMCODE = __ALBUMCODE;
			_PACK = __PACK;
			_TYPE = __TYPE;
			_RANK = __RANK;
			_MAINIMAGEFILENAME = __MAINIMAGEFILENAME;
			_CARDNAME = __CARDNAME;
			_ZH_CN = __ZH_CN;
		}
		/// <summary>
		/// This must equal the number of cases in GetStringDataByIndex (0 through 22), so that a
		/// loop from 0 to Length - 1 reaches every column.
		/// </summary>
		public int Length{ get { return 23; } }
		/// <summary>
		/// Index reads always return text, so numeric columns come back in their ToString form.
		/// </summary>
		public string this[int i] { get { return GetStringDataByIndex(i); } }
		public string GetStringDataByIndex(int index){
			string result = string.Empty;
			// An index outside 0 to 22 falls through to default and yields an empty string rather
			// than an exception.
			switch(index){
				case 0:
					result = _ACHNO.ToString();
					break;
				case 1:
					result = _ACHIEVEMENT.ToString();
					break;
				case 2:
					result = _ACTION.ToString();
					break;
				case 3:
					result = _OBJECT.ToString();
					break;
				case 4:
					result = _VAL0.ToString();
					break;
				case 5:
					result = _REF0.ToString();
					break;
				case 6:
					result = _DIFFICULTY.ToString();
					break;
				case 7:
					result = _GCACHIEVEMENTID_.ToString();
					break;
				case 8:
					result = _ARTACHIEVEMENTICON.ToString();
					break;
				case 9:
					result = _RARITYCOUNTREF.ToString();
					break;
				case 10:
					result = _RARITY.ToString();
					break;
				case 11:
					result = _ABILITYEN.ToString();
					break;
				case 12:
					// Float columns are formatted with the current culture here, in GetStringData
					// and in ToString, so the text may use a comma decimal even though the
					// constructor reads dots.
					result = _VAL1.ToString();
					break;
				case 13:
					result = _VAL2.ToString();
					break;
				case 14:
					result = _BASE.ToString();
					break;
				case 15:
					result = _CATEGORY.ToString();
					break;
				case 16:
					result = _ALBUMCODE.ToString();
					break;
				case 17:
					result = _PACK.ToString();
					break;
				case 18:
					result = _TYPE.ToString();
					break;
				case 19:
					result = _RANK.ToString();
					break;
				case 20:
					result = _MAINIMAGEFILENAME.ToString();
					break;
				case 21:
					result = _CARDNAME.ToString();
					break;
				case 22:
					result = _ZH_CN.ToString();
					break;
				default:
					break;
			}
			return result;
		}
		public string GetStringData(string colID){
			string result = string.Empty;
			// The header is uppercased before matching, so "rarity" and "Rarity" both reach
			// RARITY. A name not listed, such as the field spelling "ZH_CN", returns an empty
			// string, and a null colID throws on ToUpper.
			switch(colID.ToUpper()){
			case "ACHNO":
				result = _ACHNO.ToString();
				break;
			case "ACHIEVEMENT":
				result = _ACHIEVEMENT.ToString();
				break;
			case "ACTION":
				result = _ACTION.ToString();
				break;
			case "OBJECT":
				result = _OBJECT.ToString();
				break;
			case "VAL0":
				result = _VAL0.ToString();
				break;
			case "REF0":
				result = _REF0.ToString();
				break;
			case "DIFFICULTY":
				result = _DIFFICULTY.ToString();
				break;
			case "GCACHIEVEMENTID.":
				result = _GCACHIEVEMENTID_.ToString();
				break;
			case "ARTACHIEVEMENTICON":
				result = _ARTACHIEVEMENTICON.ToString();
				break;
			case "RARITYCOUNTREF":
				result = _RARITYCOUNTREF.ToString();
				break;
			case "RARITY":
				result = _RARITY.ToString();
				break;
			case "ABILITYEN":
				result = _ABILITYEN.ToString();
				break;
			case "VAL1":
				result = _VAL1.ToString();
				break;
			case "VAL2":
				result = _VAL2.ToString();
				break;
			case "BASE":
				result = _BASE.ToString();
				break;
			case "CATEGORY":
				result = _CATEGORY.ToString();
				break;
			case "ALBUMCODE":
				result = _ALBUMCODE.ToString();
				break;
			case "PACK":
				result = _PACK.ToString();
				break;
			case "TYPE":
				result = _TYPE.ToString();
				break;
			case "RANK":
				result = _RANK.ToString();
				break;
			case "MAINIMAGEFILENAME":
				result = _MAINIMAGEFILENAME.ToString();
				break;
			case "CARDNAME":
				result = _CARDNAME.ToString();
				break;
			case "ZH-CN":
				result = _ZH_CN.ToString();
				break;
				default:
					break;
			}
			return result;
		}
		public override string ToString(){
			// One "{HEADER : value} " segment is appended per column in column order, so the
			// result ends with a space. For example, an ACHNO of 7 starts the string with "{ACHNO
			// : 7} ".
			string result = string.Empty;
			result += "{ACHNO : " + _ACHNO.ToString() + "} ";
			result += "{ACHIEVEMENT : " + _ACHIEVEMENT.ToString() + "} ";
			result += "{ACTION : " + _ACTION.ToString() + "} ";
			result += "{OBJECT : " + _OBJECT.ToString() + "} ";
			result += "{VAL0 : " + _VAL0.ToString() + "} ";
			result += "{REF0 : " + _REF0.ToString() + "} ";
			result += "{DIFFICULTY : " + _DIFFICULTY.ToString() + "} ";
			result += "{GCACHIEVEMENTID. : " + _GCACHIEVEMENTID_.ToString() + "} ";
			result += "{ARTACHIEVEMENTICON : " + _ARTACHIEVEMENTICON.ToString() + "} ";
			result += "{RARITYCOUNTREF : " + _RARITYCOUNTREF.ToString() + "} ";
			result += "{RARITY : " + _RARITY.ToString() + "} ";
			result += "{ABILITYEN : " + _ABILITYEN.ToString() + "} ";
			result += "{VAL1 : " + _VAL1.ToString() + "} ";
			result += "{VAL2 : " + _VAL2.ToString() + "} ";
			result += "{BASE : " + _BASE.ToString() + "} ";
			result += "{CATEGORY : " + _CATEGORY.ToString() + "} ";
			result += "{ALBUMCODE : " + _ALBUMCODE.ToString() + "} ";
			result += "{PACK : " + _PACK.ToString() + "} ";
			result += "{TYPE : " + _TYPE.ToString() + "} ";
			result += "{RANK : " + _RANK.ToString() + "} ";
			result += "{MAINIMAGEFILENAME : " + _MAINIMAGEFILENAME.ToString() + "} ";
			result += "{CARDNAME : " + _CARDNAME.ToString() + "} ";
			result += "{ZH-CN : " + _ZH_CN.ToString() + "} ";
			return result;
		}
	}
}
