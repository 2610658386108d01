namespace NwndEntFwkAPI.Examples
{
	using System;
	using NwndEntFwkAPI.BusinessObject;
	using NwndEntFwkAPI.BusinessObject.Base;
	using System.Collections.Generic;

	/// <summary>
	/// Examples of how to use the Categories BusinessObject in your applications.
	/// </summary>
	public sealed class CategoriesExample
	{
		/// <summary>
		/// The constructor is private, so this class is never instantiated and its methods serve
		/// only as usage samples.
		/// </summary>
		private CategoriesExample()
		{
		}
		
		private void SelectAll()
		{
			// this will extract all records
			List<Categories> collection = CategoriesBase.SelectAll();

			// reverse sort by category name
			collection.Sort(CategoriesBase.ByCategoryName);
			// Sort orders by name ascending; Reverse then flips the list, giving descending order.
			// Removing Reverse leaves the list ascending.
			collection.Reverse();
			
			foreach(Categories entity in collection)
			{
				// to get the value, just access the associated property
				int myValue = entity.CategoryID;
				string myValue1 = entity.CategoryName;
				string myValue2 = entity.Description;
			}
		}

		private void SelectAllWithSortExpression()
		{
			string sortExpression = "CategoryID";
			List<Categories> collection = CategoriesBase.SelectAll(sortExpression);
		}
		
		private void SelectByPrimaryKey()
		{
			// SelectByPrimaryKey can return null when no record has this key, so the result is
			// checked before use.
			int categoryID = 1;
			Categories entity = CategoriesBase.SelectByPrimaryKey(categoryID);
			if (entity != null)
			{
				// to get the value, just access the associated property
				int myValue = entity.CategoryID;
				string myValue1 = entity.CategoryName;
				string myValue2 = entity.Description;
			}
		}
			
		private void SelectCategoriesDropDownListData()
		{
			List<Categories> collection = CategoriesBase.SelectCategoriesDropDownListData();
		}
			
		private void Insert()
		{
			Categories entity = new Categories();
			entity.CategoryName = "Beverages";
			entity.Description = "Soft drinks, coffees, teas, beers, and ales changed";

			int result = entity.Insert();				
		}

		private void Update()
		{
			// Tip! For updatable entities, we could have just
			// called the SelectByPrimaryKey() method, changed some 
			// properties and called Update().
			// However, if we don't have (or don't need to have)
			// access to all the columns (for example Master-Detail pages),
			// we can use the following example to achieve the same:

			Categories entity = new Categories();
			// Every column is set here because Update is handed this whole entity; a column left
			// unset goes with its default value.
			entity.CategoryID = 1;
			entity.CategoryName = "Beverages";
			entity.Description = "Soft drinks, coffees, teas, beers, and ales changed";

			entity.Update();
		}
		
		private void Delete()
		{
			int categoryID = 85;
            CategoriesBase.Delete(categoryID);
		}

		private void GetRecordCount()
		{
			int count = CategoriesBase.GetRecordCount();
		}
		
		private void GetRecordCountDynamicWhere()
		{
			// Each null argument applies no filter on its column, so this call counts the same
			// records as GetRecordCount.
			int count = CategoriesBase.GetRecordCountDynamicWhere(null, null);
		}

		private void SelectSkipAndTake()
		{
			// The offset is the number of records skipped, so 0 starts at the first record; with a
			// limit of 10 the next page uses an offset of 10.
			int offset = 0;
			int limit = 10;
			string orderBy = "CategoryID";
			
			// The limit comes before the offset in this call, the reverse of the order the locals
			// are declared in.
			List<Categories> collection = CategoriesBase.SelectSkipAndTake(limit, offset, orderBy);
		}	

		private void SelectSkipAndTakeDynamicWhere()
		{	
			int offset = 0;
			int limit = 10;
			string orderBy = "CategoryID";

			List<Categories> collection =
				CategoriesBase.SelectSkipAndTakeDynamicWhere(null, null, limit, offset, orderBy);
		}	

		private void SelectAllDynamicWhere()
		{
			List<Categories> collection = CategoriesBase.SelectAllDynamicWhere(null, null);
		}

		private void SelectAllDynamicWhereWithSortExpression()
		{
			List<Categories> collection = 
				CategoriesBase.SelectAllDynamicWhere(null, null, "CategoryID");
		}
	}
}
