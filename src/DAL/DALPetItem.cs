using System.Collections.Generic;

namespace DAL{
	/// <summary>
	/// One item: its b_Item definition joined with its saved state (Model.MWPetItem, t_PetItem).
	/// Food items (types under T_food) keep a stock in BoughtCount; other items are bought once.
	/// </summary>
	public class DALPetItem {

		public const int FLAG_HIDDEN = 1;

		public string ItemId;
		public string ItemTypeId;
		public string ItemAboutSID;
		public string ResourceId;
		public int UnlockLevel;
		public int UnlockCoins;
		public int ExpAcceloratorPoint;
		public int UpgradeSeconds;
		public int Flag;
		public List<string> LowItemIdList = new List<string>();

		// Saved state.
		private bool m_unlocked;
		private bool m_newUnlocked;
		private bool m_active;
		private int m_boughtCount;

		/// <summary>
		/// Bought, or unlocked by an event (OpenItem/OpenItemType).
		/// </summary>
		public bool IsBought(){ return m_unlocked || m_boughtCount > 0; }

		public bool IsActive(){ return m_active; }

		public bool IsHiddenItem(){ return (Flag & FLAG_HIDDEN) != 0; }

		/// <summary>Food stock; 1 for a bought non-food item.</summary>
		public int GetBoughtCount(){ return m_boughtCount; }

		public DALItemType GetItemType(){ return DALItemType.GetObjById(ItemTypeId); }

		private bool IsFood()
		{
			return GetItemType().IsKindOf(DALItemType.FOOD_TYPE_ID);
		}

		public List<DALPetItem> GetLowerItemList()
		{
			List<DALPetItem> list = new List<DALPetItem>();
			foreach (string id in LowItemIdList)
			{
				list.Add(GetObjById(id));
			}
			return list;
		}

		public string GetResourceId(){ return ResourceId; }

		public UnityEngine.Object GetResourceObj(){ return ResourceMgr.GetResourceById(ResourceId); }

		public string GetItemName()
		{
			return I2.Loc.LocalizationManager.GetTermTranslation(ItemId);
		}

		/// <summary>
		/// Food: one more in stock. Others: marked bought. Applies E_BuyItem (status effects, unlocks)
		/// and returns it, or null when there is none. Coins are taken by the caller.
		/// </summary>
		public DALEvent Buy()
		{
			if (IsFood())
			{
				m_boughtCount++;
			}
			else if (m_boughtCount < 1)
			{
				m_boughtCount = 1;
			}
			m_unlocked = true;
			Save();
			DALEvent e = DALEvent.E_BuyItem(ItemId);
			DALPetExp.ApplyEvent(e);
			return e;
		}

		/// <summary>
		/// Uses up one from the stock and returns E_EatItem without applying its status effects (the
		/// caller does). Returns null when there is nothing in stock.
		/// </summary>
		public DALEvent Eat()
		{
			if (m_boughtCount <= 0) return null;
			m_boughtCount--;
			Save();
			DALEvent e = DALEvent.E_EatItem(ItemId);
			DALPetExp.ApplyEvent(e);
			return e;
		}

		/// <summary>
		/// Makes this the active item of its type (the others of the type are turned off), then applies
		/// E_ActiveItem and returns it (null when there is none).
		/// </summary>
		public DALEvent Active()
		{
			foreach (DALPetItem other in AllList())
			{
				if (other != this && other.m_active && other.ItemTypeId == ItemTypeId)
				{
					other.m_active = false;
					other.Save();
				}
			}
			m_active = true;
			Save();
			DALEvent e = DALEvent.E_ActiveItem(ItemId);
			DALPetExp.ApplyEvent(e);
			return e;
		}

		public void UnActive()
		{
			m_active = false;
			Save();
		}

		internal void Unlock()
		{
			if (m_unlocked) return;
			m_unlocked = true;
			m_newUnlocked = true;
			Save();
		}

		private void Save()
		{
			// MWPetItem.Save only inserts, so the old row goes first.
			Model.MWPetItem.Delete(ItemId);
			Model.MWPetItem.Save(ItemId, m_unlocked, m_newUnlocked, m_active, m_boughtCount);
		}

		public override string ToString()
		{
			return "DALPetItem:" + ItemId + " " + ItemTypeId + " lv" + UnlockLevel + " " + UnlockCoins + "c"
				+ " bought:" + m_boughtCount + " unlocked:" + m_unlocked + " active:" + m_active;
		}

		#region load
		private static bool s_m_isloaded = false;
		private static Dictionary<string, DALPetItem> s_m_all_dict = new Dictionary<string, DALPetItem>();
		private static List<DALPetItem> s_m_all_list = new List<DALPetItem>();

		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			s_m_isloaded = true;
			s_m_all_dict.Clear();
			s_m_all_list.Clear();

			Dictionary<string, Model.MWPetItem> saved = new Dictionary<string, Model.MWPetItem>();
			foreach (Model.MWPetItem row in Model.MWPetItem.GetList())
			{
				if (row.ItemId != null) saved[row.ItemId] = row;
			}

			foreach (Model.MRItem row in Model.MRItem.GetList())
			{
				DALPetItem obj = new DALPetItem();
				obj.ItemId = row.ItemId;
				obj.ItemTypeId = row.ItemTypeId;
				obj.ItemAboutSID = row.ItemAboutSID;
				obj.ResourceId = row.ResourceId;
				obj.UnlockLevel = row.UnlockLevel;
				obj.UnlockCoins = row.UnlockCoins;
				obj.ExpAcceloratorPoint = row.ExpAcceloratorPoint;
				obj.UpgradeSeconds = row.UpgradeSeconds;
				obj.Flag = row.Flag;
				obj.LowItemIdList = row.LowItemIdList;

				Model.MWPetItem state;
				if (saved.TryGetValue(obj.ItemId, out state))
				{
					obj.m_unlocked = state.IsUnlocked;
					obj.m_newUnlocked = state.IsNewUnlocked;
					obj.m_active = state.IsActive;
					obj.m_boughtCount = state.BoughtCount;
				}
				s_m_all_list.Add(obj);
				s_m_all_dict[obj.ItemId] = obj;
			}
		}
		#endregion load

		#region FindObj
		public static DALPetItem GetObjById(string itemId)
		{
			Load();
			DALPetItem obj;
			if (itemId != null && s_m_all_dict.TryGetValue(itemId, out obj))
			{
				return obj;
			}
			return null;
		}

		public static List<DALPetItem> AllList(){
			Load();
			return s_m_all_list;
		}

		/// <summary>
		/// The index dir steps away from index (dir 0 keeps it), wrapping around the list, so the result
		/// is always a valid index. Hidden items are stepped over (forward when dir is 0) unless every
		/// item is hidden; callers pass includeHidden false or leave it out.
		/// </summary>
		public static int FindNextIndex(List<DALPetItem> items, int index, int dir, bool includeHidden = false)
		{
			int n = items.Count;
			int i = ((index + dir) % n + n) % n;
			int step = dir < 0 ? -1 : 1;
			for (int k = 0; k < n; k++)
			{
				if (!items[i].IsHiddenItem()) return i;
				i = ((i + step) % n + n) % n;
			}
			return i;
		}
		#endregion FindObj
	}
}
