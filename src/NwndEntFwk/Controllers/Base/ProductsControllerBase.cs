/*
 * Serves the Products screens of an MVC site. Page actions render views with a ProductsViewModel
 * that carries dropdown lists from SuppliersBase and CategoriesBase, while post and JSON actions
 * read and write products through ProductsBase. Every form save, list save and inline save goes
 * through AddEditProducts, which copies a ProductsModel onto a Products entity and calls Insert or
 * Update. The Update and Details pages map an entity the other way and turn the three short counts
 * into Hidden string fields, which AddEditProducts later parses back for form saves. The GridData
 * family answers paged grid requests: each computes a start row from page and rows, fetches one
 * page plus a record count, and projects each product to an id and an ordered cell array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using NwndEntFwkAPI.Models;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.BusinessObject.Base;
using NwndEntFwkAPI.Domain;
using NwndEntFwkAPI.ViewModels;

namespace NwndEntFwk.Controllers.Base
{
    /// <summary>
    /// Holds every Products action; no instance fields are kept, so each request is handled from
    /// its parameters, ModelState, the request headers and the ProductsBase queries alone.
    /// </summary>
    public class ProductsControllerBase : Controller
    {
        #region Index
        /// <summary>
        /// Renders the Index view with no model.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }
        #endregion

        #region Add
        /// <summary>
        /// GET side of the add form; it returns the same empty model that the POST falls back to on
        /// failure, so both share the dropdown loading in GetAddViewModel.
        /// </summary>
        public IActionResult Add()
        {
            return GetAddViewModel();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Add(ProductsViewModel viewModel, string returnUrl)
        {
            // result is assigned on every branch below and returned once at the end.
            IActionResult result;
            // Invalid input skips the save entirely and re-renders the add form; the validation
            // messages already sit in ModelState and carry into the new view.
            if (ModelState.IsValid)
            {
                try
                {
                    // AddEditProducts may throw, for example a FormatException from a non-numeric
                    // Hidden count or an error raised by Insert; the catch below turns it into a
                    // form error instead of an error page.
                    AddEditProducts(viewModel, CrudOperation.Add);
                    // Only a local returnUrl is followed; an absolute URL to another host, or an
                    // empty value, falls back to the ListCrudRedirect page.
                    if (Url.IsLocalUrl(returnUrl))
                        result = Redirect(returnUrl);
                    else
                        result = RedirectToAction("ListCrudRedirect", "Products");
                }
                catch (Exception ex)
                {
                // When the exception wraps another, the inner message is the one shown; an error
                // added under the empty key belongs to the whole model rather than to one field.
                if (ex.InnerException != null)
                    ModelState.AddModelError("", ex.InnerException.Message);
                else
                    ModelState.AddModelError("", ex.Message);
                    // The form is rebuilt with freshly queried dropdown data, and ProductsModel is
                    // null in that model, so any posted values that reappear come from ModelState.
                    result = GetAddViewModel();
                }
            } else {
                result = GetAddViewModel();
            }
            return result;
        }

        /// <summary>
        /// Builds the add page model: no product, the Add operation, both dropdown lists queried
        /// fresh on each call, and a return URL that leads to the list page after saving.
        /// </summary>
        private IActionResult GetAddViewModel()
        {
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = null;
            viewModel.Operation = CrudOperation.Add;
            viewModel.ViewControllerName = "Products";
            viewModel.ViewActionName = "Add";
            viewModel.SuppliersDropDownListData = SuppliersBase.SelectSuppliersDropDownListData();
            viewModel.CategoriesDropDownListData = CategoriesBase.SelectCategoriesDropDownListData();
            viewModel.ViewReturnUrl = "/Products/ListCrudRedirect";
            return View(viewModel);
        }
        #endregion

        #region Update
        /// <summary>
        /// Loads the product named by id into the edit form through GetUpdateViewModel.
        /// </summary>
        public IActionResult Update(int id)
        {
            return GetUpdateViewModel(id);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Update(int id, ProductsViewModel viewModel, string returnUrl)
        {
            IActionResult result;
            if (ModelState.IsValid)
            {
                try
                {
                    // Same save path as Add but with CrudOperation.Update, so AddEditProducts
                    // first loads the stored row for the posted ProductID; the route id is used
                    // only to rebuild the form on failure, and the row written is the one named in
                    // the posted model.
                    AddEditProducts(viewModel, CrudOperation.Update);
                    if (Url.IsLocalUrl(returnUrl))
                        result = Redirect(returnUrl);
                    else
                        result = RedirectToAction("ListCrudRedirect", "Products");
                }
                catch (Exception ex)
                {
                // Mirrors the Add handler: the inner message is shown first, then the edit form is
                // reloaded from the database for id.
                if (ex.InnerException != null)
                    ModelState.AddModelError("", ex.InnerException.Message);
                else
                    ModelState.AddModelError("", ex.Message);
                    result = GetUpdateViewModel(id);
                }
            }
            else
            {
                // Invalid input reloads the stored product for id and shows the form again
                // alongside the validation messages.
                result = GetUpdateViewModel(id);
            }
            return result;
        }

        /// <summary>
        /// Maps a stored product to the edit form. Being public, unlike GetAddViewModel, it is also
        /// reachable as an action by its own name.
        /// </summary>
        public IActionResult GetUpdateViewModel(int id)
        {
            // The looked-up object is dereferenced without a check, so id must name an existing
            // product or the next line throws.
            Products objProducts = ProductsBase.SelectByPrimaryKey(id);
            ProductsModel model = new ProductsModel();
            model.ProductID = objProducts.ProductID;
            model.ProductName = objProducts.ProductName;
            model.SupplierID = objProducts.SupplierID;
            model.CategoryID = objProducts.CategoryID;
            model.QuantityPerUnit = objProducts.QuantityPerUnit;
            model.UnitPrice = objProducts.UnitPrice;
            model.UnitsInStock = objProducts.UnitsInStock;
            // Each nullable short count is mirrored as a string in its Hidden property: 39 becomes
            // "39" and null stays null. AddEditProducts parses these strings back for form saves,
            // so both sides of the mapping must change together.
            if (objProducts.UnitsInStock != null)
                model.UnitsInStockHidden = objProducts.UnitsInStock.Value.ToString();
            else
                model.UnitsInStockHidden = null;
            model.UnitsOnOrder = objProducts.UnitsOnOrder;
            if (objProducts.UnitsOnOrder != null)
                model.UnitsOnOrderHidden = objProducts.UnitsOnOrder.Value.ToString();
            else
                model.UnitsOnOrderHidden = null;
            model.ReorderLevel = objProducts.ReorderLevel;
            if (objProducts.ReorderLevel != null)
                model.ReorderLevelHidden = objProducts.ReorderLevel.Value.ToString();
            else
                model.ReorderLevelHidden = null;
            model.Discontinued = objProducts.Discontinued;
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = model;
            viewModel.Operation = CrudOperation.Update;
            viewModel.ViewControllerName = "Products";
            viewModel.ViewActionName = "Update";
            viewModel.SuppliersDropDownListData = SuppliersBase.SelectSuppliersDropDownListData();
            viewModel.CategoriesDropDownListData = CategoriesBase.SelectCategoriesDropDownListData();
            viewModel.ViewReturnUrl = "/Products/ListCrudRedirect";
            // The Referer header as text; when the header is absent, StringValues.ToString gives
            // an empty string rather than null.
            viewModel.URLReferrer = Request.Headers["Referer"].ToString();
            return View(viewModel);
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the product with id and answers true as JSON; an exception from
        /// ProductsBase.Delete is not caught here.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Delete(int id, ProductsViewModel viewModel, string returnUrl)
        {
            ProductsBase.Delete(id);
            return Json(true);
        }
        #endregion

        #region Details

        /// <summary>
        /// Same entity-to-model mapping as GetUpdateViewModel, Hidden strings included, but no
        /// Operation or view names are set; id must name an existing product because the result is
        /// dereferenced unchecked.
        /// </summary>
        public IActionResult Details(int id)
        {
            Products objProducts = ProductsBase.SelectByPrimaryKey(id);
            ProductsModel model = new ProductsModel();
            model.ProductID = objProducts.ProductID;
            model.ProductName = objProducts.ProductName;
            model.SupplierID = objProducts.SupplierID;
            model.CategoryID = objProducts.CategoryID;
            model.QuantityPerUnit = objProducts.QuantityPerUnit;
            model.UnitPrice = objProducts.UnitPrice;
            model.UnitsInStock = objProducts.UnitsInStock;
            if (objProducts.UnitsInStock != null)
                model.UnitsInStockHidden = objProducts.UnitsInStock.Value.ToString();
            else
                model.UnitsInStockHidden = null;
            model.UnitsOnOrder = objProducts.UnitsOnOrder;
            if (objProducts.UnitsOnOrder != null)
                model.UnitsOnOrderHidden = objProducts.UnitsOnOrder.Value.ToString();
            else
                model.UnitsOnOrderHidden = null;
            model.ReorderLevel = objProducts.ReorderLevel;
            if (objProducts.ReorderLevel != null)
                model.ReorderLevelHidden = objProducts.ReorderLevel.Value.ToString();
            else
                model.ReorderLevelHidden = null;
            model.Discontinued = objProducts.Discontinued;
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = model;
            viewModel.SuppliersDropDownListData = SuppliersBase.SelectSuppliersDropDownListData();
            viewModel.CategoriesDropDownListData = CategoriesBase.SelectCategoriesDropDownListData();
            viewModel.ViewReturnUrl = "/Products/ListCrudRedirect";
            viewModel.URLReferrer = Request.Headers["Referer"].ToString();
            return View(viewModel);
        }

        #endregion

        #region ListCrudRedirect

        /// <summary>
        /// Target of the Add and Update redirects when returnUrl is not local, and the return URL
        /// set in GetAddViewModel and GetUpdateViewModel.
        /// </summary>
        public IActionResult ListCrudRedirect()
        {
            //used in case we need to for inline ListCrud to redirect to another view after DML
            return View();
        }

        #endregion

        #region ListReadOnly
        /// <summary>
        /// Renders the read-only list view without a model.
        /// </summary>
        public IActionResult ListReadOnly()
        {
            return View();
        }
        #endregion

        #region ListCrud
        /// <summary>
        /// Renders the list page with a null ProductsModel and both dropdown lists; GetViewModel is
        /// shared with ListSearch and ListInline.
        /// </summary>
        public IActionResult ListCrud()
        {
            return View(GetViewModel("ListCrud"));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult ListCrud(string inputSubmit, ProductsViewModel viewModel)
        {
            // When validation fails nothing is saved, but the page is still rebuilt below so the
            // errors are shown.
            if (ModelState.IsValid)
            {
                // The submit button's value picks the operation: exactly "Update" means update,
                // and any other value, null included, means add.
                CrudOperation op = CrudOperation.Add;
                if (inputSubmit == "Update")
                    op = CrudOperation.Update;

                try
                {
                    AddEditProducts(viewModel, op);
                }
                catch (Exception ex)
                {
                    // Unlike the Add and Update posts, only the outer exception message is shown
                    // here.
                    ModelState.AddModelError("", ex.Message);
                }
            }
            // Success and failure both re-render ListCrud with a freshly built model; the posted
            // viewModel is not handed back to the view.
            return View(GetViewModel("ListCrud"));
        }
        #endregion

        #region ListTotals
        /// <summary>
        /// Renders the totals list view without a model.
        /// </summary>
        public IActionResult ListTotals()
        {
            return View();
        }
        #endregion

        #region ListSearch
        /// <summary>
        /// Renders the search page with the shared list model, including both dropdown lists.
        /// </summary>
        public IActionResult ListSearch()
        {
            return View(GetViewModel("ListSearch"));
        }
        #endregion

        #region ListScrollLoad

        /// <summary>
        /// Renders the scroll-load list view without a model.
        /// </summary>
        public IActionResult ListScrollLoad()
        {
            return View();
        }

        #endregion

        #region ListInline
        /// <summary>
        /// Renders the inline-edit list with the shared list model.
        /// </summary>
        public IActionResult ListInline()
        {
            return View(GetViewModel("ListInline"));
        }

        /// <summary>
        /// Takes the product as a JSON body, wraps it in a view model and saves with
        /// isForListInline set, so the three counts come from their short? properties rather than
        /// the Hidden strings. A failing save escapes the action as an error response; success
        /// answers an empty JSON string.
        /// </summary>
        [HttpPost]
        public IActionResult ListInlineAdd([FromBody]ProductsModel model)
        {
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = model;
            AddEditProducts(viewModel, CrudOperation.Add, true);
            return Json("");
        }

        /// <summary>
        /// Update counterpart of ListInlineAdd; the row written is the one named by ProductID in
        /// the body.
        /// </summary>
        [HttpPost]
        public IActionResult ListInlineUpdate([FromBody]ProductsModel model)
        {
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = model;
            AddEditProducts(viewModel, CrudOperation.Update, true);
            return Json("");
        }
        #endregion

        #region ListForeach
        #region CRUD for Products

        /// <summary>
        /// Server-rendered paged list: sidx and sord name the sort column and direction, page is
        /// the 1-based page number, and the page size and pager width come from Functions.
        /// </summary>
        public IActionResult ListForeach(string sidx, string sord, int? page)
        {


            int NumberOfRows = Functions.GetGridNumberOfRows();
            int NumberOfPagesToShow = Functions.GetGridNumberOfPagesToShow();

            // A missing page means the first page.
            int pageIndex = (page == null) ? 1 : Convert.ToInt32(page);
            // Example: page 3 with 10 rows per page gives (3*10)-10 = 20, so rows 21 to 30 are
            // fetched.
            int startRowIndex = (pageIndex * NumberOfRows) - (NumberOfRows);

            int RecordCount = ProductsBase.GetRecordCount();
            // Float division then ceiling: 77 records at 10 per page gives 7.7, rounded up to 8
            // pages; 0 records gives 0 pages.
            int totalPages = (int)Math.Ceiling((float)RecordCount / (float)NumberOfRows);
            // The sort string is sidx and sord joined by a space, for example "UnitPrice desc";
            // with neither given it is a lone space, passed through as is.
            List<Products> lstProducts = ProductsBase.SelectSkipAndTake(NumberOfRows, startRowIndex, sidx + " " + sord, true);

            // Pairs of column key and header text in display order; the view receives this
            // two-column array alongside the rows.
            string[,] ProductsFieldNames = new string[,] {
                                                            {"ProductID", "Product ID"}
                                                          , {"ProductName", "Product Name"}
                                                          , {"SupplierID", "Supplier ID"}
                                                          , {"CategoryID", "Category ID"}
                                                          , {"QuantityPerUnit", "Quantity Per Unit"}
                                                          , {"UnitPrice", "Unit Price"}
                                                          , {"UnitsInStock", "Units In Stock"}
                                                          , {"UnitsOnOrder", "Units On Order"}
                                                          , {"ReorderLevel", "Reorder Level"}
                                                          , {"Discontinued", "Discontinued"}
                                             };

            ProductsForeachViewModel viewModel = new ProductsForeachViewModel();
            viewModel.ProductsData = lstProducts;
            viewModel.ProductsFieldNames = ProductsFieldNames;
            viewModel.TotalPages = totalPages;
            viewModel.CurrentPage = pageIndex;
            // Empty sidx or sord fall back to ProductID and asc only for the view's sort state;
            // the query above already ran with whatever was passed.
            viewModel.FieldToSort = string.IsNullOrEmpty(sidx) ? "ProductID" : sidx;
            viewModel.FieldSortOrder = string.IsNullOrEmpty(sord) ? "asc" : sord;
            // Example: sidx "ProductName" with sord "desc" gives "ProductName desc"; with sord
            // empty, the trailing space is trimmed off to leave "ProductName".
            viewModel.FieldToSortWithOrder = string.IsNullOrEmpty(sidx) ? "ProductID" : (sidx + " " + sord).Trim();
            viewModel.NumberOfPagesToShow = NumberOfPagesToShow;
            // StartPage is an input to the end-page calculation on the next line, so it must be
            // set first.
            viewModel.StartPage = Functions.GetPagerStartPage(pageIndex, NumberOfPagesToShow, totalPages);
            viewModel.EndPage = Functions.GetPagerEndPage(viewModel.StartPage, pageIndex, NumberOfPagesToShow, totalPages);

            return View(viewModel);
        }

        #endregion CRUD for Products
        #endregion

        #region ListMasterDetail

        /// <summary>
        /// Renders the supplier master/detail page without a model.
        /// </summary>
        public IActionResult ListMasterDetailGridBySupplierID()
        {
            return View();
        }

        /// <summary>
        /// Renders the category master/detail page without a model.
        /// </summary>
        public IActionResult ListMasterDetailGridByCategoryID()
        {
            return View();
        }
        #endregion

        #region ListMasterDetailSubGrid
        /// <summary>
        /// Renders the supplier sub-grid page without a model.
        /// </summary>
        public IActionResult ListMasterDetailSubGridBySupplierID()
        {
            return View();
        }

        /// <summary>
        /// Renders the category sub-grid page without a model.
        /// </summary>
        public IActionResult ListMasterDetailSubGridByCategoryID()
        {
            return View();
        }

        #endregion

        #region Unbound
        /// <summary>
        /// Renders a form that is not bound to a stored product; GetUnboundViewModel supplies only
        /// the dropdown data.
        /// </summary>
        public IActionResult Unbound()
        {
            return View(GetUnboundViewModel());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Unbound(ProductsViewModel viewModel, string returnUrl)
        {
            // Nothing is saved on this path: a valid post only redirects, to returnUrl when it is
            // local and otherwise to Home's Index.
            if (ModelState.IsValid)
            {
                if (Url.IsLocalUrl(returnUrl))
                    return Redirect(returnUrl);
                else
                    return RedirectToAction("Index", "Home");
            }
            else
            {
                // Invalid input redisplays the form with the validation messages and reloaded
                // dropdowns.
                return View(GetUnboundViewModel());
            }
        }

        /// <summary>
        /// Like GetAddViewModel but returns the model rather than a view, sets no Operation, and
        /// points the return URL at /Home.
        /// </summary>
        private ProductsViewModel GetUnboundViewModel()
        {
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = null;
            viewModel.ViewControllerName = "Products";
            viewModel.ViewActionName = "Unbound";
            viewModel.SuppliersDropDownListData = SuppliersBase.SelectSuppliersDropDownListData();
            viewModel.CategoriesDropDownListData = CategoriesBase.SelectCategoriesDropDownListData();
            viewModel.ViewReturnUrl = "/Home";
            return viewModel;
        }
        #endregion

        #region AddEditProducts
        /// <summary>
        /// Copies the posted fields onto an entity and writes it. For Add the entity is new; for
        /// Update it is first loaded by model.ProductID, so any property not copied here keeps its
        /// stored value. ProductID is copied in both cases, and viewModel.ProductsModel is
        /// dereferenced without a check.
        /// </summary>
        private void AddEditProducts(ProductsViewModel viewModel, CrudOperation operation, bool isForListInline = false)
        {
            ProductsModel model = viewModel.ProductsModel;

            Products objProducts;
            if (operation == CrudOperation.Add)
                objProducts = new Products();
            else
                objProducts = ProductsBase.SelectByPrimaryKey(model.ProductID);

            objProducts.ProductID = model.ProductID;
            objProducts.ProductName = model.ProductName;
            objProducts.SupplierID = model.SupplierID;
            objProducts.CategoryID = model.CategoryID;
            objProducts.QuantityPerUnit = model.QuantityPerUnit;
            objProducts.UnitPrice = model.UnitPrice;
            objProducts.Discontinued = model.Discontinued;
            // Inline saves send typed counts in the JSON body, while form saves carry them in the
            // Hidden strings filled by GetUpdateViewModel; this flag keeps the two sources apart.
            if (isForListInline)
            {
                objProducts.UnitsInStock = model.UnitsInStock;
                objProducts.UnitsOnOrder = model.UnitsOnOrder;
                objProducts.ReorderLevel = model.ReorderLevel;
            }
            else
            {
                // An empty or null string clears the count; otherwise Convert.ToInt16 parses it,
                // so "15" becomes 15, while "abc" throws FormatException and "40000" throws
                // OverflowException, which the Add and Update posts report as form errors.
                if (!string.IsNullOrEmpty(model.UnitsInStockHidden))
                    objProducts.UnitsInStock = Convert.ToInt16(model.UnitsInStockHidden);
                else
                    objProducts.UnitsInStock = null;
                if (!string.IsNullOrEmpty(model.UnitsOnOrderHidden))
                    objProducts.UnitsOnOrder = Convert.ToInt16(model.UnitsOnOrderHidden);
                else
                    objProducts.UnitsOnOrder = null;
                if (!string.IsNullOrEmpty(model.ReorderLevelHidden))
                    objProducts.ReorderLevel = Convert.ToInt16(model.ReorderLevelHidden);
                else
                    objProducts.ReorderLevel = null;
            }
            // The same operation value that chose a new or loaded entity above now picks Insert or
            // Update, so the two choices always agree.
            if (operation == CrudOperation.Add)
                objProducts.Insert();
            else
                objProducts.Update();
        }
        #endregion

        #region GetViewModel
        /// <summary>
        /// Shared base model for the list pages: no product, view names set from actionName, and
        /// both dropdown lists loaded; no return URL is set.
        /// </summary>
        private ProductsViewModel GetViewModel(string actionName)
        {
            ProductsViewModel viewModel = new ProductsViewModel();
            viewModel.ProductsModel = null;
            viewModel.ViewControllerName = "Products";
            viewModel.ViewActionName = actionName;
            viewModel.SuppliersDropDownListData = SuppliersBase.SelectSuppliersDropDownListData();
            viewModel.CategoriesDropDownListData = CategoriesBase.SelectCategoriesDropDownListData();
            return viewModel;
        }
        #endregion

        #region GetFilteredData
        /// <summary>
        /// Chooses between the plain paged query and the filtered one; the caller supplies the
        /// combined sortExpression, page size and start row.
        /// </summary>
        private List<Products> GetFilteredData(int? productID
    , string productName
    , int? supplierID
    , int? categoryID
    , string quantityPerUnit
    , decimal? unitPrice
    , short? unitsInStock
    , short? unitsOnOrder
    , short? reorderLevel
    , bool? discontinued
    , string sidx
    , string sord
    , int rows
    , int startRowIndex
    , string sortExpression
    )
        {
            List<Products> lstProducts;

            // Every filter empty (null, or an empty string for the two text fields) means the
            // plain SelectSkipAndTake; if any one value is set, SelectSkipAndTakeDynamicWhere is
            // called with all ten, the unset ones still null or empty.
            if (productID == null
    && string.IsNullOrEmpty(productName)
    && supplierID == null
    && categoryID == null
    && string.IsNullOrEmpty(quantityPerUnit)
    && unitPrice == null
    && unitsInStock == null
    && unitsOnOrder == null
    && reorderLevel == null
            && discontinued == null
                )
            {
                lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sortExpression, true);
            }
            else
            {
                lstProducts = ProductsBase.SelectSkipAndTakeDynamicWhere(productID
    , productName
    , supplierID
    , categoryID
    , quantityPerUnit
    , unitPrice
    , unitsInStock
    , unitsOnOrder
    , reorderLevel
    , discontinued
                    , rows, startRowIndex, sortExpression);
            }
            return lstProducts;
        }
        #endregion

        /// <summary>
        /// Answers a paged grid request with total pages, the requested page, the total record
        /// count and one row object per product; the count covers all products.
        /// </summary>
        public IActionResult GridData(string sidx, string sord, int page, int rows, bool isforJqGrid = true)
        {
            int _totalRecords = ProductsBase.GetRecordCount();
            // Same 1-based paging as ListForeach: page 2 with 25 rows gives a start row of 25.
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            // A null list yields a fixed JSON string instead of the object shape built below.
            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                // The property names total, page, records and rows, and each row's id and cell,
                // form the reply shape; renaming any of them changes the JSON the client receives.
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                // cell holds ten strings in column order. A null nullable field
                                // becomes "", ProductName and QuantityPerUnit pass through as
                                // given, null included, and Discontinued becomes "True" or
                                // "False".
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }

        /// <summary>
        /// Same reply as GridData, but both the count and the page come from the filtered queries,
        /// so total and records describe only the matching products.
        /// </summary>
        public IActionResult GridDataWithFilters(string sidx, string sord, int page, int rows, string filters)
        {


            // A numeric filter of -1 is treated as no filter and turned into null after parsing.
            int noFilterValue = -1;

            // These defaults mean no filter on that column: null for the numbers and the flag, an
            // empty string for the two text fields.
            int? productID = null;
            string productName = string.Empty;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = string.Empty;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;

            // filters is read as JSON with a rules array whose items have field and data
            // properties; a missing rules key throws KeyNotFoundException from the dictionary
            // indexer.
            if (!string.IsNullOrEmpty(filters))
            {
                var jsonObj = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);
                foreach (var f in jsonObj["rules"])
                {
                    // Field names are compared in lower case, so "UnitPrice" and "unitprice" both
                    // match; unknown fields are ignored, a later rule for the same field
                    // overwrites an earlier one, and numeric data that does not parse throws.
                    if (f["field"].Value.ToLower() == "productid")
                        productID = Convert.ToInt32(f["data"].Value);
                    if (f["field"].Value.ToLower() == "productname")
                        productName = f["data"].Value;
                    if (f["field"].Value.ToLower() == "supplierid")
                        supplierID = Convert.ToInt32(f["data"].Value);
                    if (f["field"].Value.ToLower() == "categoryid")
                        categoryID = Convert.ToInt32(f["data"].Value);
                    if (f["field"].Value.ToLower() == "quantityperunit")
                        quantityPerUnit = f["data"].Value;
                    if (f["field"].Value.ToLower() == "unitprice")
                        unitPrice = Convert.ToDecimal(f["data"].Value);
                    if (f["field"].Value.ToLower() == "unitsinstock")
                        unitsInStock = Convert.ToInt16(f["data"].Value);
                    if (f["field"].Value.ToLower() == "unitsonorder")
                        unitsOnOrder = Convert.ToInt16(f["data"].Value);
                    if (f["field"].Value.ToLower() == "reorderlevel")
                        reorderLevel = Convert.ToInt16(f["data"].Value);
                    if (f["field"].Value.ToLower() == "discontinued")
                        discontinued = Convert.ToBoolean(f["data"].Value);
                }
                // Example: a rule with field supplierid and data -1 sets supplierID to -1, which
                // is nulled here, so no supplier filter applies; productName, quantityPerUnit and
                // discontinued have no such sentinel.
                if (productID == noFilterValue)
                    productID = null;
                if (supplierID == noFilterValue)
                    supplierID = null;
                if (categoryID == noFilterValue)
                    categoryID = null;
                if (unitPrice == noFilterValue)
                    unitPrice = null;
                if (unitsInStock == noFilterValue)
                    unitsInStock = null;
                if (unitsOnOrder == noFilterValue)
                    unitsOnOrder = null;
                if (reorderLevel == noFilterValue)
                    reorderLevel = null;
            }
            // Counted with the same filters as the page query, so the pager matches the filtered
            // set.
            int _totalRecords = ProductsBase.GetRecordCountDynamicWhere(productID
    , productName
    , supplierID
    , categoryID
    , quantityPerUnit
    , unitPrice
    , unitsInStock
    , unitsOnOrder
    , reorderLevel
    , discontinued
                );
            // Same start-row formula as GridData, applied within the filtered rows.
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTakeDynamicWhere(productID
    , productName
    , supplierID
    , categoryID
    , quantityPerUnit
    , unitPrice
    , unitsInStock
    , unitsOnOrder
    , reorderLevel
    , discontinued
                    , rows
                    , startRowIndex
                    , sidx + " " + sord
                    );
            // Example: 23 matching products at 10 rows per page gives 3 pages.
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                // Row shape is identical to GridData's ten-cell layout.
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }

        /// <summary>
        /// Query, count and reply are the same as GridData's.
        /// </summary>
        public IActionResult GridDataWithTotals(string sidx, string sord, int page, int rows)
        {
            int _totalRecords = ProductsBase.GetRecordCount();
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }

        #region Grouped by Supplier ID
        /// <summary>
        /// Renders the supplier-grouped list view without a model.
        /// </summary>
        public IActionResult ListGroupedBySupplierID()
        {
            return View();
        }

        /// <summary>
        /// The sort may arrive with the grouping column ahead of the clicked column; removing the
        /// exact text "CompanyName asc, " leaves only the latter, so "CompanyName asc, UnitPrice"
        /// becomes "UnitPrice" before it is joined with sord. The match is exact, so other spacing
        /// or case is left in place, and a null sidx throws.
        /// </summary>
        public IActionResult GridDataGroupedBySupplierID(string sidx, string sord, int page, int rows)
        {
            string groupSortPrefix = "CompanyName asc, ";
            sidx = sidx.Replace(groupSortPrefix, "");
            // Paging and count cover all products, as in GridData.
            int _totalRecords = ProductsBase.GetRecordCount();
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                // An eleventh cell carries the supplier's company name, or "" when
                                // SupplierID is null; when SupplierID is set, Supplier must be
                                // loaded or reading CompanyName throws NullReferenceException.
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                        , (objProducts.SupplierID == null) ? "" : objProducts.Supplier.CompanyName
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }
        #endregion Grouped by Supplier ID

        #region Grouped by Category ID
        /// <summary>
        /// Renders the category-grouped list view without a model.
        /// </summary>
        public IActionResult ListGroupedByCategoryID()
        {
            return View();
        }

        /// <summary>
        /// Category counterpart of the supplier version: strips "CategoryName asc, " the same way,
        /// so "CategoryName asc, ProductName" becomes "ProductName".
        /// </summary>
        public IActionResult GridDataGroupedByCategoryID(string sidx, string sord, int page, int rows)
        {
            string groupSortPrefix = "CategoryName asc, ";
            sidx = sidx.Replace(groupSortPrefix, "");
            int _totalRecords = ProductsBase.GetRecordCount();
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                // The eleventh cell is the category name, or "" when CategoryID is
                                // null; Category must be loaded whenever CategoryID is set.
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                        , (objProducts.CategoryID == null) ? "" : objProducts.Category.CategoryName
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }
        #endregion Grouped by Category ID
        #region Totals Grouped by Supplier ID
        /// <summary>
        /// Renders the supplier-grouped totals view without a model.
        /// </summary>
        public IActionResult ListTotalsGroupedBySupplierID()
        {
            return View();
        }

        /// <summary>
        /// Same as GridDataGroupedBySupplierID, including the stripped prefix and the company-name
        /// cell.
        /// </summary>
        public IActionResult GridDataTotalsGroupedBySupplierID(string sidx, string sord, int page, int rows)
        {
            string groupSortPrefix = "CompanyName asc, ";
            sidx = sidx.Replace(groupSortPrefix, "");
            int _totalRecords = ProductsBase.GetRecordCount();
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                        , (objProducts.SupplierID == null) ? "" : objProducts.Supplier.CompanyName
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }
        #endregion Totals Grouped by Supplier ID
        #region Totals Grouped by Category ID
        /// <summary>
        /// Renders the category-grouped totals view without a model.
        /// </summary>
        public IActionResult ListTotalsGroupedByCategoryID()
        {
            return View();
        }

        /// <summary>
        /// Same as GridDataGroupedByCategoryID, including the stripped prefix and the category-name
        /// cell.
        /// </summary>
        public IActionResult GridDataTotalsGroupedByCategoryID(string sidx, string sord, int page, int rows)
        {
            string groupSortPrefix = "CategoryName asc, ";
            sidx = sidx.Replace(groupSortPrefix, "");
            int _totalRecords = ProductsBase.GetRecordCount();
            int startRowIndex = (page * rows) - rows;
            var lstProducts = ProductsBase.SelectSkipAndTake(rows, startRowIndex, sidx + " " + sord, true);
            int totalPages = (int)Math.Ceiling((float)_totalRecords / (float)rows);

            if (lstProducts == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            else
            {
                var jsonData = new
                {
                    total = totalPages,
                    page = page,
                    records = _totalRecords,
                    rows = (from objProducts in lstProducts
                            select new
                            {
                                id = objProducts.ProductID
                                , cell = new string[] {
                                            objProducts.ProductID .ToString()
                        , objProducts.ProductName
                        , objProducts.SupplierID .HasValue ? objProducts.SupplierID.Value.ToString () : ""
                        , objProducts.CategoryID .HasValue ? objProducts.CategoryID.Value.ToString () : ""
                        , objProducts.QuantityPerUnit
                        , objProducts.UnitPrice .HasValue ? objProducts.UnitPrice.Value.ToString () : ""
                        , objProducts.UnitsInStock .HasValue ? objProducts.UnitsInStock.Value.ToString () : ""
                        , objProducts.UnitsOnOrder .HasValue ? objProducts.UnitsOnOrder.Value.ToString () : ""
                        , objProducts.ReorderLevel .HasValue ? objProducts.ReorderLevel.Value.ToString () : ""
                        , objProducts.Discontinued.ToString()
                        , (objProducts.CategoryID == null) ? "" : objProducts.Category.CategoryName
                                            }
                            }).ToArray()
                };

                return Json(jsonData);
            }
        }
        #endregion Totals Grouped by Category ID
    }
}
