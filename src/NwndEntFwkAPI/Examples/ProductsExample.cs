namespace NwndEntFwkAPI.Examples
{
	using System;
	using NwndEntFwkAPI.BusinessObject;
	using NwndEntFwkAPI.BusinessObject.Base;
	using System.Collections.Generic;

	/// <summary>
	/// Examples of how to use the Products BusinessObject in your applications.
	/// </summary>
	public sealed class ProductsExample
	{
		/// <summary>
		/// The constructor is private, so this class is never instantiated and its methods serve
		/// only as usage samples.
		/// </summary>
		private ProductsExample()
		{
		}
		
		private void SelectAll()
		{
			// this will extract all records
			List<Products> collection = ProductsBase.SelectAll();

			// reverse sort by product name
			collection.Sort(ProductsBase.ByProductName);
			// Reverse after Sort turns the ascending order by product name into descending order.
			collection.Reverse();
			
			foreach(Products entity in collection)
			{
				// to get the value, just access the associated property
				int myValue = entity.ProductID;
				string myValue1 = entity.ProductName;
				// SupplierID, CategoryID and the numeric stock columns are nullable and may come
				// back without a value, while Discontinued is always a plain bool.
				int? myValue2 = entity.SupplierID;
				int? myValue3 = entity.CategoryID;
				string myValue4 = entity.QuantityPerUnit;
				decimal? myValue5 = entity.UnitPrice;
				short? myValue6 = entity.UnitsInStock;
				short? myValue7 = entity.UnitsOnOrder;
				short? myValue8 = entity.ReorderLevel;
				bool myValue9 = entity.Discontinued;

				// You can also navigate to related tables
				// by traversing the primary key / foreign key associations, example:
				if (entity.SupplierID != null)
				{
					// The cast to int is reached only after the null check above; casting a null
					// SupplierID would throw.
					Suppliers related = SuppliersBase.SelectByPrimaryKey((int)entity.SupplierID);
				}

				if (entity.CategoryID != null)
				{
					// Each related lookup is a separate SelectByPrimaryKey call, made once per
					// product in the loop.
					Categories related1 = CategoriesBase.SelectByPrimaryKey((int)entity.CategoryID);
				}

			}
		}

		private void SelectAllWithSortExpression()
		{
			string sortExpression = "ProductID";
			List<Products> collection = ProductsBase.SelectAll(sortExpression);
		}
		
		private void SelectByPrimaryKey()
		{
			int productID = 1;
			Products entity = ProductsBase.SelectByPrimaryKey(productID);
			// A missing key gives null, so the fields are read only inside this check.
			if (entity != null)
			{
				// to get the value, just access the associated property
				int myValue = entity.ProductID;
				string myValue1 = entity.ProductName;
				int? myValue2 = entity.SupplierID;
				int? myValue3 = entity.CategoryID;
				string myValue4 = entity.QuantityPerUnit;
				decimal? myValue5 = entity.UnitPrice;
				short? myValue6 = entity.UnitsInStock;
				short? myValue7 = entity.UnitsOnOrder;
				short? myValue8 = entity.ReorderLevel;
				bool myValue9 = entity.Discontinued;

				// You can also navigate to related tables
				// by traversing the primary key / foreign key associations, example:
				if (entity.SupplierID != null)
				{
					Suppliers related = SuppliersBase.SelectByPrimaryKey((int)entity.SupplierID);
				}

				if (entity.CategoryID != null)
				{
					Categories related1 = CategoriesBase.SelectByPrimaryKey((int)entity.CategoryID);
				}

			}
		}
			
		private void SelectProductsCollectionBySupplierID()
		{
			int supplierID = 1;
			List<Products> collection = 
				ProductsBase.SelectProductsCollectionBySupplierID(supplierID);

			// Products from the supplier query are re-sorted here by name and then reversed,
			// giving descending name order.
			collection.Sort(ProductsBase.ByProductName);
			collection.Reverse();
			
			foreach(Products entity in collection)
			{
				// to get the value, just access the associated property
				int myValue = entity.ProductID;
				string myValue1 = entity.ProductName;
				int? myValue2 = entity.SupplierID;
				int? myValue3 = entity.CategoryID;
				string myValue4 = entity.QuantityPerUnit;
				decimal? myValue5 = entity.UnitPrice;
				short? myValue6 = entity.UnitsInStock;
				short? myValue7 = entity.UnitsOnOrder;
				short? myValue8 = entity.ReorderLevel;
				bool myValue9 = entity.Discontinued;

				// You can also navigate to related tables
				// by traversing the primary key / foreign key associations, example:
				if (entity.SupplierID != null)
				{
					Suppliers related = SuppliersBase.SelectByPrimaryKey((int)entity.SupplierID);
				}

				if (entity.CategoryID != null)
				{
					Categories related1 = CategoriesBase.SelectByPrimaryKey((int)entity.CategoryID);
				}

			}

		}
			
		private void SelectProductsCollectionByCategoryID()
		{
			int categoryID = 1;
			List<Products> collection = 
				ProductsBase.SelectProductsCollectionByCategoryID(categoryID);

			collection.Sort(ProductsBase.ByProductName);
			collection.Reverse();
			
			foreach(Products entity in collection)
			{
				// to get the value, just access the associated property
				int myValue = entity.ProductID;
				string myValue1 = entity.ProductName;
				int? myValue2 = entity.SupplierID;
				int? myValue3 = entity.CategoryID;
				string myValue4 = entity.QuantityPerUnit;
				decimal? myValue5 = entity.UnitPrice;
				short? myValue6 = entity.UnitsInStock;
				short? myValue7 = entity.UnitsOnOrder;
				short? myValue8 = entity.ReorderLevel;
				bool myValue9 = entity.Discontinued;

				// You can also navigate to related tables
				// by traversing the primary key / foreign key associations, example:
				if (entity.SupplierID != null)
				{
					Suppliers related = SuppliersBase.SelectByPrimaryKey((int)entity.SupplierID);
				}

				if (entity.CategoryID != null)
				{
					Categories related1 = CategoriesBase.SelectByPrimaryKey((int)entity.CategoryID);
				}

			}

		}

		/// <summary>
		/// The sort expression names a column, here ProductID, and the records come back ordered by
		/// it.
		/// </summary>
		private void SelectProductsCollectionBySupplierIDWithSortExpression()
		{
			int supplierID = 1;
			string sortExpression = "ProductID";
			List<Products> collection = 
				ProductsBase.SelectProductsCollectionBySupplierID(supplierID, sortExpression);
		}

		private void SelectProductsCollectionByCategoryIDWithSortExpression()
		{
			int categoryID = 1;
			string sortExpression = "ProductID";
			List<Products> collection = 
				ProductsBase.SelectProductsCollectionByCategoryID(categoryID, sortExpression);
		}
			
		private void SelectProductsDropDownListData()
		{
			List<Products> collection = ProductsBase.SelectProductsDropDownListData();
		}
			
		private void Insert()
		{
			Products entity = new Products();
			entity.ProductName = "Chai";
			entity.SupplierID = 1;
			entity.CategoryID = 1;
			entity.QuantityPerUnit = "1020";
			// Convert.ToDecimal parses the string using the current culture, so the decimal point
			// must match that culture's separator.
			entity.UnitPrice = Convert.ToDecimal("18.0000");
			// UnitsInStock, UnitsOnOrder and ReorderLevel are short values, so they must lie
			// between -32768 and 32767.
			entity.UnitsInStock = 39;
			entity.UnitsOnOrder = 0;
			entity.ReorderLevel = 10;
			entity.Discontinued = false;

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

			Products entity = new Products();
			// ProductID picks the record to update, and every other column is set because the
			// whole entity is written.
			entity.ProductID = 1;
			entity.ProductName = "Chai";
			entity.SupplierID = 1;
			entity.CategoryID = 1;
			entity.QuantityPerUnit = "1020";
			entity.UnitPrice = Convert.ToDecimal("18.0000");
			entity.UnitsInStock = 39;
			entity.UnitsOnOrder = 0;
			entity.ReorderLevel = 10;
			entity.Discontinued = false;

			entity.Update();
		}
		
		private void Delete()
		{
			int productID = 194;
            ProductsBase.Delete(productID);
		}

		private void GetRecordCount()
		{
			int count = ProductsBase.GetRecordCount();
		}
		
		private void GetRecordCountBySupplierID()
		{
			int count = ProductsBase.GetRecordCountBySupplierID(1);
		}
		
		private void GetRecordCountByCategoryID()
		{
			int count = ProductsBase.GetRecordCountByCategoryID(1);
		}
		
		private void GetRecordCountDynamicWhere()
		{
			// There is one argument for each of the ten columns, and null means that column is not
			// filtered.
			int count = 
				ProductsBase.GetRecordCountDynamicWhere(null, null, null, null, null, null, null, null, null, null);
		}

		private void SelectSkipAndTake()
		{
			int offset = 0;
			int limit = 10;
			
			List<Products> collection = 
				ProductsBase.SelectSkipAndTake(limit, offset, "ProductID", true);
		}	


		private void SelectSkipAndTakeBySupplierID()
		{
			int offset = 0;
			int limit = 10;
			
			// Here the supplier ID comes last, after the limit, offset and sort column.
			List<Products> collection = 
				ProductsBase.SelectSkipAndTakeBySupplierID(limit, offset, "ProductID", 1);
		}	

		private void SelectSkipAndTakeByCategoryID()
		{
			int offset = 0;
			int limit = 10;
			
			List<Products> collection = 
				ProductsBase.SelectSkipAndTakeByCategoryID(limit, offset, "ProductID", 1);
		}	
	
		private void SelectSkipAndTakeDynamicWhere()
		{	
			int offset = 0;
			int limit = 10;

			List<Products> collection = 
				ProductsBase.SelectSkipAndTakeDynamicWhere(null,null,null,null,null,null,null,null,null,null, 
				limit, offset, "ProductID");
		}	

		private void SelectAllDynamicWhere()
		{
			List<Products> collection = 
				ProductsBase.SelectAllDynamicWhere(null, null, null, null, null, null, null, null, null, null);
		}

		private void SelectAllDynamicWhereWithSortExpression()
		{
			List<Products> collection = 
				ProductsBase.SelectAllDynamicWhere(
				null, null, null, null, null, null, null, null, null, null, "ProductID");
		}
	}
}
