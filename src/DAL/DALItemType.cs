using System.Collections.Generic;

namespace DAL{
	/// <summary>
	/// One item type (b_ItemType row); ParentItemTypeId groups types, e.g. the food pages under T_food.
	/// </summary>
	public class DALItemType {

		public const string FOOD_TYPE_ID = "T_food";

		public string ItemTypeId;
		public string ParentItemTypeId;
		public int UnlockLevel;

		/// <summary>
		/// True when this type is typeId or lies under it through ParentItemTypeId.
		/// </summary>
		public bool IsKindOf(string typeId)
		{
			DALItemType t = this;
			while (true)
			{
				if (t.ItemTypeId == typeId) return true;
				if (string.IsNullOrEmpty(t.ParentItemTypeId)) return false;
				t = GetObjById(t.ParentItemTypeId);
			}
		}

		/// <summary>
		/// Items of exactly this type, in b_Item order (never null).
		/// </summary>
		public List<DALPetItem> GetItemList()
		{
			List<DALPetItem> list = new List<DALPetItem>();
			foreach (DALPetItem item in DALPetItem.AllList())
			{
				if (item.ItemTypeId == ItemTypeId) list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Appends to target, in b_Item order, at most maxCount items of this type or of its child types
		/// that have stock (GetBoughtCount() &gt; 0).
		/// </summary>
		public void FillBoughtItemList(List<DALPetItem> target, int maxCount)
		{
			int added = 0;
			foreach (DALPetItem item in DALPetItem.AllList())
			{
				if (added >= maxCount) break;
				if (item.GetBoughtCount() <= 0) continue;
				if (item.GetItemType().IsKindOf(ItemTypeId))
				{
					target.Add(item);
					added++;
				}
			}
		}

		#region load
		private static bool s_m_isloaded = false;
		private static Dictionary<string, DALItemType> s_m_all_dict = new Dictionary<string, DALItemType>();

		public static void Load(){
			if (!s_m_isloaded){
				ReLoad();
			}
		}

		public static void ReLoad()
		{
			s_m_isloaded = true;
			s_m_all_dict.Clear();
			foreach (Model.MRItemType row in Model.MRItemType.GetList())
			{
				DALItemType obj = new DALItemType();
				obj.ItemTypeId = row.ItemTypeId;
				obj.ParentItemTypeId = row.ParentItemTypeId;
				obj.UnlockLevel = row.UnlockLevel;
				s_m_all_dict[obj.ItemTypeId] = obj;
			}
		}
		#endregion load

		#region FindObj
		public static DALItemType GetObjById(string itemTypeId)
		{
			Load();
			DALItemType obj;
			if (itemTypeId != null && s_m_all_dict.TryGetValue(itemTypeId, out obj))
			{
				return obj;
			}
			return null;
		}

		#endregion FindObj
	}
}
