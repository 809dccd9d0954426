/*
 * Holds event records keyed by an event type, a colon and a value, built from the Model.MREvent
 * list into a static list and a static dictionary. Lookups, AllList and the typed helpers all call
 * Load first, so the cache fills on first use, and ReLoad rebuilds it from scratch. The buy and
 * activate helpers also pass the found event's status effects to DALPetStatus, while the other
 * helpers only return the record or null. TestData checks that every item, item type and status id
 * an event refers to can be found.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DAL{
	public class DALEvent {
		
		public const char CONJUNCTION_CHAR = ':';
		/// <summary>
		/// Splitting on commas gives six prefixes, the same ones the typed helpers below hardcode
		/// when they build keys.
		/// </summary>
		public static string[] EVENT_TYPES = ("E_UpLevel,E_UpGrade,E_BuyItem,E_ActiveItem,E_EatItem,E_Touch").Split(',');
		
		/// <summary>
		/// Key format is type, CONJUNCTION_CHAR, then value, for example "E_UpLevel:3". ReLoad uses
		/// it as the dictionary key.
		/// </summary>
		public string EventStr = "E_Type:val";
		public int GiveCoins = 0;
		public int GiveDiamonds = 0;
		public int AddExpAccelorator = 0;
		
		//开始一个新物品系列
		public List<string> OpenItem = new List<string>();
        public List<string> OpenItemType = new List<string>();
		
		//宠物状态增益
		public Dictionary<string, double> StatusEffectDict = new Dictionary<string, double>();
		
		public override string ToString()
		{
			return EventStr + " " + GiveCoins + " " +  GiveDiamonds + " " +  AddExpAccelorator + " ";
		}
		
		#region load
		private static bool s_m_isloaded = false;
		
		private static Dictionary<string, DALEvent> s_m_all_dict = new Dictionary<string, DALEvent>();
		
		private static List<DALEvent> s_m_all_list = new List<DALEvent> ();
		
		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			// The flag is set before the rebuild, so Load will not call ReLoad again even if the
			// rebuild below throws.
			s_m_isloaded = true;
            s_m_all_dict.Clear();
            s_m_all_list.Clear();

			List<Model.MREvent> list = Model.MREvent.GetList();
			foreach (Model.MREvent item in list)
			{
				#region
				DALEvent obj = new DALEvent();

				obj.EventStr = item.EventStr;

				obj.GiveCoins = item.GiveCoins;

					obj.GiveDiamonds = item.GiveDiamonds;

					obj.AddExpAccelorator = item.AddExpAccelorator;

					obj.OpenItem = item.OpenItem;

					obj.OpenItemType = item.OpenItemType;

					obj.StatusEffectDict = item.StatusEffectDict;
				#endregion
				s_m_all_list.Add(obj);
				// The indexer overwrites, so if two rows share an EventStr, the later one wins in
				// the dictionary while both stay in the list.
				s_m_all_dict[obj.EventStr] = obj;
			}
		
		}
		#endregion load
		
		#region FindObj
		public static DALEvent FindEvent(string eventStr)
		{
			Load();
			
			// An unknown key gives null rather than throwing, so every caller has to handle a
			// missing event.
			if (s_m_all_dict.ContainsKey(eventStr))
			{
				return s_m_all_dict[eventStr] ;
			}
			return null ;
		}
		
		public static List<DALEvent> AllList(){
			Load();
			return s_m_all_list;
		}
		#endregion FindObj
		
		#region functions
		public static DALEvent E_UpLevel(int level){
			Load ();
			// A level of 5 gives the key "E_UpLevel:5". The Load call inside FindEvent does
			// nothing once the cache is filled.
			string id = "E_UpLevel" + DALEvent.CONJUNCTION_CHAR + level;
			return FindEvent(id);
		}
		
		public static DALEvent E_UpGrade(string gradeId){
			Load ();
			string id = "E_UpGrade" + DALEvent.CONJUNCTION_CHAR + gradeId;
			return FindEvent(id);
		}
		
		public static DALEvent E_BuyItem(string itemId){
			Load ();
			string id = "E_BuyItem" + DALEvent.CONJUNCTION_CHAR + itemId;
			DALEvent e = FindEvent(id);
			if(e != null){
				// Status effects are applied as a side effect of each successful lookup, not just
				// returned to the caller.
				DAL.DALPetStatus.UpdateStatusByEffectDict(e.StatusEffectDict);
			}
			return e;
		}
		
		public static DALEvent E_ActiveItem(string itemId){
			Load ();
            string id = "E_ActiveItem" + DALEvent.CONJUNCTION_CHAR + itemId;
            DALEvent e = FindEvent(id);
			if(e != null){
				DAL.DALPetStatus.UpdateStatusByEffectDict(e.StatusEffectDict);
			}
			return e;
        }
		
		public static DALEvent E_EatItem(string itemId){
			Load ();
			string id = "E_EatItem" + DALEvent.CONJUNCTION_CHAR + itemId;
			return FindEvent(id);
		}
		
		public static DALEvent E_Touch(string id){
			Load ();
			string setStr = "E_Touch" + DALEvent.CONJUNCTION_CHAR + id;
			return FindEvent(setStr);
		}
        #endregion functions

        /// <summary>
        /// Each missing reference is logged and the loops keep going, so one run reports every bad
        /// id. The result is false if any id is missing.
        /// </summary>
        public static bool TestData()
        {
            Load();

            bool result = true;

            foreach (DALEvent e in DALEvent.s_m_all_list)
            {
                foreach (string itemId in e.OpenItem)
                {
                    if (DALPetItem.GetObjById(itemId) == null)
                    {
                        GLConsole.Log(e.EventStr + " : " + "Not found Item Id: " + itemId);
                        result = false;
                    }
                }
                foreach (string itemTypeId in e.OpenItemType)
                {
                    if (DALItemType.GetObjById(itemTypeId) == null)
                    {
                        GLConsole.Log(e.EventStr + " : " + "Not found ItemType Id: " + itemTypeId);
                        result = false;
                    }
                }
                foreach (string statusId in e.StatusEffectDict.Keys)
                {
                    if (DALPetStatus.GetObjById(statusId) == null)
                    {
                        GLConsole.Log(e.EventStr + " : " + "Not found Status Id : " + statusId);
                        result = false;
                    }
                }
            }

            return result;
        }

    }
}
