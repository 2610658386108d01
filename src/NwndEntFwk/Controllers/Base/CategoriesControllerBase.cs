/*
 * Serves the Categories pages of an MVC site: add, update, details and delete actions, several
 * list pages, and JSON endpoints that page, sort and filter category rows for a grid. Every insert
 * and update goes through the private AddEditCategories, which copies a CategoriesModel onto a
 * Categories entity and calls Insert or Update. All reads and the delete go through static
 * CategoriesBase calls, so the controller keeps no state between requests. The Add and Update
 * posts share one pattern: check ModelState, save, redirect to a local returnUrl or to
 * ListCrudRedirect, and on failure put the exception message into ModelState and re-render the
 * form. Grid endpoints turn a one-based page and a page size into a start row index, and pass the
 * caller's sort input through GetSortExpression, which reduces it to a known column and asc or
 * desc.
 */
namespace NwndEntFwk.Controllers.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.BusinessObject.Base;
    using NwndEntFwkAPI.Domain;
    using NwndEntFwkAPI.Models;
    using NwndEntFwkAPI.ViewModels;
    using NwndEntFwkAPI.ViewModels.Base;
    
    /// <summary>
    /// Categories Controller Base
    /// </summary>
    public class CategoriesControllerBase : Controller
    {
        /// <summary>
        /// Categories Home Page
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Add a Categories
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult Add()
        {
            // The GET form uses the same empty Add view model that a failed post re-renders, so
            // both show the form in Add mode with no record loaded.
            return this.GetAddViewModel();
        }

        /// <summary>
        /// Add a Categories
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="returnUrl">Return url</param>
        /// <returns>action result</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Add(CategoriesViewModel viewModel, string returnUrl)
        {
            // Model binding has already validated the posted view model; if that failed, nothing
            // is saved and the form is shown again with the binding errors.
            if (this.ModelState.IsValid)
            {
                try
                {
                    // AddEditCategories inserts a new row built from viewModel.CategoriesModel;
                    // any exception it throws skips the redirect and lands in the catch below.
                    this.AddEditCategories(viewModel, CrudOperation.Add);
                    // IsLocalUrl is false for null, empty and absolute or protocol-relative URLs,
                    // so a returnUrl naming another host falls back to the list page instead of
                    // being followed.
                    if (this.Url.IsLocalUrl(returnUrl))
                    {
                        return this.Redirect(returnUrl);
                    }
                    else
                    {
                        return this.RedirectToAction("ListCrudRedirect", "Categories");
                    }
                }
                catch (Exception ex)
                {
                    // The inner exception's message, one level down, is preferred so that the
                    // underlying error is shown when the thrown exception wraps another; the empty
                    // key makes it a model-level error rather than one tied to a field.
                    if (ex.InnerException != null) this.ModelState.AddModelError(string.Empty, ex.InnerException.Message);
                    else this.ModelState.AddModelError(string.Empty, ex.Message);
                }
            }

            // The view model is rebuilt from scratch here, so the errors reach the page only
            // through ModelState.
            return this.GetAddViewModel();
        }

        /// <summary>
        /// Get Add View Model
        /// </summary>
        /// <returns>action result</returns>
        private IActionResult GetAddViewModel()
        {
            // CategoriesModel is null because no record exists yet; the view receives Add as the
            // operation plus the controller, action and return-URL strings it renders with.
            return this.View(new CategoriesViewModel()
            {
                CategoriesModel = null,
                Operation = CrudOperation.Add,
                ViewControllerName = "Categories",
                ViewActionName = "Add",
                ViewReturnUrl = "/Categories/ListCrudRedirect"
            });
        }

        /// <summary>
        /// Update a Categories
        /// </summary>
        /// <param name="id">Primary Key</param>
        /// <returns>action result</returns>
        public IActionResult Update(int id)
        {
            return this.GetUpdateViewModel(id);
        }

        /// <summary>
        /// Update a Categories
        /// </summary>
        /// <param name="id">Primary Key</param>
        /// <param name="viewModel">View model</param>
        /// <param name="returnUrl">Return url</param>
        /// <returns>action result</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Update(int id, CategoriesViewModel viewModel, string returnUrl)
        {
            if (this.ModelState.IsValid)
            {
                try
                {
                    // AddEditCategories loads the stored row by the posted
                    // CategoriesModel.CategoryID, not by the id route value, and overwrites its
                    // name and description.
                    this.AddEditCategories(viewModel, CrudOperation.Update);
                    if (this.Url.IsLocalUrl(returnUrl))
                    {
                        return this.Redirect(returnUrl);
                    }
                    else
                    {
                        return this.RedirectToAction("ListCrudRedirect", "Categories");
                    }
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null) this.ModelState.AddModelError(string.Empty, ex.InnerException.Message);
                    else this.ModelState.AddModelError(string.Empty, ex.Message);
                }
            }

            // On failure the form is rebuilt from the database row for id, so the page shows
            // stored values, with the errors kept in ModelState.
            return this.GetUpdateViewModel(id);
        }

        /// <summary>
        /// Get Update View Model
        /// </summary>
        /// <param name="id">Primary Key</param>
        /// <returns>action result</returns>
        public IActionResult GetUpdateViewModel(int id) 
        {
            // The entity's three fields are copied into a CategoriesModel so the view binds to the
            // model type rather than to the entity.
            Categories objCategories = CategoriesBase.SelectByPrimaryKey(id);
            CategoriesModel model = new CategoriesModel()
            {
                CategoryID = objCategories.CategoryID,
                CategoryName = objCategories.CategoryName,
                Description = objCategories.Description
            };

            // When the Referer header is absent, ToString on the empty header value gives an empty
            // string, so URLReferrer is never null.
            return this.View(new CategoriesViewModel()
            {
                CategoriesModel = model,
                Operation = CrudOperation.Update,
                ViewControllerName = "Categories",
                ViewActionName = "Update",
                ViewReturnUrl = "/Categories/ListCrudRedirect",
                URLReferrer = this.Request.Headers["Referer"].ToString()
            });
        }

        /// <summary>
        /// Delete a Categories
        /// </summary>
        /// <param name="id">Primary Key</param>
        /// <param name="viewModel">View model</param>
        /// <param name="returnUrl">Return url</param>
        /// <returns>action result</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Delete(int id, CategoriesViewModel viewModel, string returnUrl)
        {
            // Deletes by id without loading the row first and answers with JSON true instead of
            // redirecting; an exception from Delete is not caught here and propagates to the
            // framework.
            CategoriesBase.Delete(id);

            return this.Json(true);
        }

        /// <summary>
        /// Get details
        /// </summary>
        /// <param name="id">Primary Key</param>
        /// <returns>action result</returns>
        public IActionResult Details(int id)
        {
            // Same load-and-copy as GetUpdateViewModel, but Operation and the controller and
            // action names are left at their defaults.
            Categories objCategories = CategoriesBase.SelectByPrimaryKey(id);
            CategoriesModel model = new CategoriesModel()
            {
                CategoryID = objCategories.CategoryID,
                CategoryName = objCategories.CategoryName,
                Description = objCategories.Description
            };

            return this.View(new CategoriesViewModel()
            {
                CategoriesModel = model,
                ViewReturnUrl = "/Categories/ListCrudRedirect",
                URLReferrer = this.Request.Headers["Referer"].ToString()
            });
        }

        #region ListViews

        /// <summary>
        /// List View (Redirect)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListCrudRedirect()
        {
            return View();
        }

        /// <summary>
        /// List View (Read)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListReadOnly()
        {
            return View();           
        }

        /// <summary>
        /// List View (CRUD)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListCrud()
        {
            // The view model carries no rows, only the controller name and this action name.
            return this.View(this.GetViewModel("ListCrud"));
        }

        /// <summary>
        /// List View (CRUD)
        /// </summary>
        /// <param name="inputSubmit">Input submit</param>
        /// <param name="viewModel">View model</param>
        /// <returns>action result</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult ListCrud(string inputSubmit, CategoriesViewModel viewModel)
        {
            // Add and update both come through this one post; the value of the submit button
            // decides which.
            if (this.ModelState.IsValid)
            {
                CrudOperation theOperation = CrudOperation.Add;
                // The match is exact and case-sensitive: only "Update" selects Update, so any
                // other value, null included, performs an Add.
                if (inputSubmit == "Update") theOperation = CrudOperation.Update;
                try
                {
                    this.AddEditCategories(viewModel, theOperation);
                }
                catch (Exception ex)
                {
                    // Unlike the Add and Update posts, only the top-level exception message is
                    // recorded here.
                    this.ModelState.AddModelError(string.Empty, ex.Message);
                }
            }

            // The list page is rendered again after a successful save as well; there is no
            // redirect.
            return this.View(this.GetViewModel("ListCrud"));
        }

        /// <summary>
        /// List View (Search)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListSearch()
        {
            return this.View(this.GetViewModel("ListSearch"));
        }

        /// <summary>
        /// List View (Scroll Load)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListScrollLoad()
        {
            return View();
        }

        /// <summary>
        /// List View (Inline)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult ListInline()
        {
            return this.View(this.GetViewModel("ListInline"));
        }

        /// <summary>
        /// List View (Inline - save new row)
        /// </summary>
        /// <param name="model">Categories Model</param>
        /// <returns>action result</returns>
        [HttpPost]
        public IActionResult ListInlineAdd([FromBody] CategoriesModel model)
        {
            // The JSON body is wrapped in a view model because AddEditCategories takes one.
            var viewModel = new CategoriesViewModel
            {
                CategoriesModel = model
            };

            // There is no ModelState check or try/catch, so a failed insert propagates as an
            // exception rather than as a JSON error.
            this.AddEditCategories(viewModel, CrudOperation.Add, true);

            // An empty JSON string tells the caller the save finished.
            return this.Json("");
        }

        /// <summary>
        /// List View (Inline - update a row)
        /// </summary>
        /// <param name="model">Categories Model</param>
        /// <returns>action result</returns>
        [HttpPost]
        public IActionResult ListInlineUpdate([FromBody] CategoriesModel model)
        {
            var viewModel = new CategoriesViewModel
            {
                CategoriesModel = model
            };

            // Updates the stored row whose CategoryID is in the posted body.
            this.AddEditCategories(viewModel, CrudOperation.Update, true);

            return this.Json("");
        }

        /// <summary>
        /// List View (foreach)
        /// </summary>
        /// <param name="sidx">Sort Index</param>
        /// <param name="sord">Sort order (asc / desc)</param>
        /// <param name="page">Page</param>
        /// <returns>action result</returns>
        public IActionResult ListForeach(string sidx, string sord, int? page)
        {
            // Page size and pager width come from Functions, not from the request.
            int numberOfRows = Functions.GetGridNumberOfRows();
            int numberOfPagesToShow = Functions.GetGridNumberOfPagesToShow();
            // A missing page means the first page; pages are one-based.
            int currentPage = !page.HasValue ? 1 : Convert.ToInt32(page);
            // Converts the one-based page to a zero-based row offset: page 3 at 10 rows per page
            // gives 3*10-10 = 20, so rows 20 to 29 are fetched.
            int startRowIndex = (currentPage * numberOfRows) - numberOfRows;
            int recordCount = CategoriesBase.GetRecordCount();
            // Float division rounded up counts a partial last page: 25 records at 10 per page
            // gives ceil(2.5) = 3 pages.
            int totalPages = (int)Math.Ceiling((float)recordCount / (float)numberOfRows);
            // Sort input goes through GetSortExpression, so only a listed column and asc or desc
            // reach the query.
            List<Categories> CategoriesData = CategoriesBase.SelectSkipAndTake(numberOfRows, startRowIndex, GetSortExpression(sidx, sord));
            // Pairs of column name and header text, in display order.
            string[,] CategoriesFieldNames = 
            {
                { "CategoryID", "Category ID" },
                { "CategoryName", "Category Name" },
                { "Description", "Description" },
            };
            // Columns named in this list are passed to the view as unsortable.
            List<string> unsortableFields = new List<string>();
            unsortableFields.Add("Description");
            // FieldToSortWithOrder is built from the raw sidx and sord, not from
            // GetSortExpression: sidx "CategoryName" with sord null becomes "CategoryName " and
            // Trim leaves "CategoryName"; an empty sidx falls back to CategoryID. StartPage is
            // computed again as EndPage's first argument.
            CategoriesForeachViewModel model = new CategoriesForeachViewModel()
            {       
                CategoriesData = CategoriesData,
                CategoriesFieldNames = CategoriesFieldNames,
                TotalPages = totalPages,
                CurrentPage = currentPage,
                FieldToSort = string.IsNullOrEmpty(sidx) ? "CategoryID" : sidx,
                FieldSortOrder = string.IsNullOrEmpty(sord) ? "asc" : sord,
                FieldToSortWithOrder = string.IsNullOrEmpty(sidx) ? "CategoryID" : (sidx + " " + sord).Trim(),
                NumberOfPagesToShow = numberOfPagesToShow,
                StartPage = Functions.GetPagerStartPage(currentPage, numberOfPagesToShow, totalPages),
                EndPage = Functions.GetPagerEndPage(Functions.GetPagerStartPage(currentPage, numberOfPagesToShow, totalPages), currentPage, numberOfPagesToShow, totalPages),
                UnsortableFields = unsortableFields
            };

            return View(model);
        }
        #endregion ListViews

        #region Unbound

        /// <summary>
        /// Unbound View (Lookup)
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult Unbound()
        {
            return this.View(this.GetUnboundViewModel());
        }

        /// <summary>
        /// Unbound View (Lookup)
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="returnUrl">Return url</param>
        /// <returns>action result</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Unbound(CategoriesViewModel viewModel, string returnUrl)
        {
            // This post saves nothing; valid input only redirects, to a local returnUrl or else to
            // Home's Index.
            if (this.ModelState.IsValid)
            {
                if (this.Url.IsLocalUrl(returnUrl))
                {                    
                    return this.Redirect(returnUrl);
                }
                else
                {
                    return this.RedirectToAction("Index", "Home");
                }
            }
            else
            {
                // Invalid input re-renders with a fresh view model, and the errors travel in
                // ModelState.
                return this.View(this.GetUnboundViewModel());
            }

            
        }

        /// <summary>
        /// Get Unbound view model
        /// </summary>
        /// <returns>action result</returns>
        private CategoriesViewModel GetUnboundViewModel()
        {
            var viewModel = new CategoriesViewModel
            {
                CategoriesModel = null,
                ViewControllerName = "Categories",
                ViewActionName = "Unbound",
                ViewReturnUrl = "/Home"
            };

            return viewModel;
        }

        #endregion Unbound

        #region private methods

        /// <summary>
        /// Add Edit Categories
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="operation">Crud Operation</param>
        /// <param name="isForListInline">Action result call is for ListInline (AJAX)?</param>
        private void AddEditCategories(CategoriesViewModel viewModel, CrudOperation operation, bool isForListInline = false)
        {
            // A null CategoriesModel throws here, before any database call.
            CategoriesModel model = viewModel.CategoriesModel;

            Categories objCategories;
            
            // Add starts from a new entity; Update loads the stored one first, so any entity
            // fields not copied below keep their stored values.
            if (operation == CrudOperation.Add) objCategories = new Categories();

            else objCategories = CategoriesBase.SelectByPrimaryKey(model.CategoryID);
            
            // CategoryID is copied for Add as well, so the posted ID is set on the new entity
            // before Insert.
            objCategories.CategoryID = model.CategoryID;
            objCategories.CategoryName = model.CategoryName;
            objCategories.Description = model.Description;
            
            // Insert or Update is chosen by the same flag that chose how the entity was obtained,
            // so a loaded row is always updated and a new one always inserted.
            if (operation == CrudOperation.Add) objCategories.Insert();
            
            else objCategories.Update();
        }

        /// <summary>
        /// Get view model
        /// </summary>
        /// <param name="actionName">Action Name</param>
        /// <returns>action result</returns>
        private CategoriesViewModel GetViewModel(string actionName)
        {
            // CategoriesModel stays null and only the action name varies, so one helper serves
            // ListCrud, ListSearch and ListInline.
            var viewModel = new CategoriesViewModel
            {
                CategoriesModel = null,
                ViewControllerName = "Categories",
                ViewActionName = actionName
            };

            return viewModel;
        }

        /// <summary>
        /// Get sort expression limited to the Categories columns and asc / desc
        /// </summary>
        /// <param name="sidx">Sort Index</param>
        /// <param name="sord">Sort order (asc / desc)</param>
        /// <returns>Sort expression</returns>
        private static string GetSortExpression(string sidx, string sord)
        {
            // Only these column names can appear in a sort expression.
            string[] sortableFields = { "CategoryID", "CategoryName", "Description" };
            // The case-insensitive match returns the listed spelling: sidx "categoryname" yields
            // "CategoryName"; an unknown or null sidx yields an empty field.
            string field = sortableFields.FirstOrDefault(f => string.Equals(f, sidx, StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            string order = string.Empty;
            // Any sord other than asc or desc, in any letter case, becomes empty.
            if (string.Equals(sord, "asc", StringComparison.OrdinalIgnoreCase)) order = "asc";
            else if (string.Equals(sord, "desc", StringComparison.OrdinalIgnoreCase)) order = "desc";
            // The result is always field, space, order: "categoryname" with "DESC" gives
            // "CategoryName desc", and null inputs give a single space, which is passed on to the
            // data layer unchanged.
            return field + " " + order;
        }
        #endregion private methods

        /// <summary>
        /// Get filtered data
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categoryName">Category Name</param>
        /// <param name="sidx">Sort Index</param>
        /// <param name="sord">Sort order (asc / desc)</param>
        /// <param name="rows">Number of rows to show</param>
        /// <param name="startRowIndex">Start Row Index</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Filtered data</returns>
        private List<Categories> GetFilteredData(
            int? categoryID, 
            string categoryName, 
            string sidx, 
            string sord, 
            int rows, 
            int startRowIndex, 
            string sortExpression)
        {
            List<Categories> data;
            // The filtered query runs when either filter is set; a null categoryID with a null or
            // empty categoryName uses the unfiltered query.
            if (categoryID != null || !string.IsNullOrEmpty(categoryName))
            {
                data = CategoriesBase.SelectSkipAndTakeDynamicWhere(
                    categoryID, categoryName, rows, startRowIndex, sortExpression);
            }
            else
            {
                data = CategoriesBase.SelectSkipAndTake(rows, startRowIndex, sortExpression);                
            }

            return data;
        }

        /// <summary>
        /// Get data in jqGrid friendly format
        /// </summary>
        /// <param name="sidx">Sort Index</param>
        /// <param name="sord">Sort order (asc / desc)</param>
        /// <param name="page">Page</param>
        /// <param name="rows">Number of rows to show</param>
        /// <param name="isforJqGrid">bool flag (jqGrid / jqWidgets usage)</param>
        /// <returns>action result</returns>
        public IActionResult GridData(string sidx, string sord, int page, int rows, bool isforJqGrid = true)
        {
            // The count covers all rows, matching the unfiltered page query below.
            int recordCount = CategoriesBase.GetRecordCount();
            // Same one-based to offset conversion as ListForeach: page 1 at 20 rows starts at row
            // 0.
            int startRowIndex = (page * rows) - rows;
            List<Categories> data = CategoriesBase.SelectSkipAndTake(
                rows, startRowIndex, GetSortExpression(sidx, sord));
            int pageCount = (int)Math.Ceiling((float)recordCount / (float)rows);
            if (data == null) return this.Json("{ total = 0, page = 0, records = 0, rows = null }");

            // The object follows jqGrid's JSON reader layout: total pages, current page, total
            // records, and rows that each hold an id and a cell array.
            var result = new
            {
                total = pageCount,
                page = page,
                records = recordCount,
                rows = (from objCategories in data
                        select new
                        {
                            // The row id is the primary key; the cell values are strings,
                            // positional, in the order CategoryID, CategoryName, Description.
                            id = objCategories.CategoryID,
                            cell = new string[] { 
                                objCategories.CategoryID.ToString(), 
                                objCategories.CategoryName, 
                                objCategories.Description, 
                                }
                        }).ToArray()
            };

            return Json(result);
        }

        /// <summary>
        /// Gives the same grid response as GridData, but the count and the page query are both
        /// restricted by filters parsed from the filters JSON, so total pages reflect only matching
        /// rows.
        /// </summary>
        public IActionResult GridDataWithFilters(string sidx, string sord, int page, int rows, string filters)
        {
            #region jqGrid Filter

            // These defaults mean no filter: null ID and empty name.
            int? categoryID = null;
            string categoryName = string.Empty;
            

            if (!string.IsNullOrEmpty(filters))
            {
                // filters is JSON such as {"rules":[{"field":"CategoryName","data":"Bev"}]}; each
                // rule is read dynamically through its field and data values, and a filters object
                // without a rules key throws KeyNotFoundException.
                var deserializedObject = JsonConvert.DeserializeObject<Dictionary<string, object>>(filters);
                foreach (var rule in (dynamic)deserializedObject["rules"])
                {
                    // Field names are compared lower-cased, so CategoryID and categoryid both
                    // match; ID data that does not convert makes Convert.ToInt32 throw, and a
                    // later rule for the same field overwrites an earlier one.
                    if (rule.field.Value.ToLower() == "categoryid")
                        categoryID = Convert.ToInt32(rule.data.Value);
                    if (rule.field.Value.ToLower() == "categoryname")
                        categoryName = rule.data.Value;
                }

                // An ID of -1 is treated as no ID filter and reset to null.
                if (categoryID.HasValue && categoryID.Value == -1) categoryID = null;
            }

            #endregion jqGrid Filter
                          
            // Count and page use the same two filters, so the page count matches the filtered
            // rows: 7 matches at 5 per page gives ceil(1.4) = 2 pages.
            int recordCount = CategoriesBase.GetRecordCountDynamicWhere(
                categoryID, categoryName);
            int startRowIndex = (page * rows) - rows;
            List<Categories> data = CategoriesBase.SelectSkipAndTakeDynamicWhere(
                categoryID, categoryName,
                rows, startRowIndex, GetSortExpression(sidx, sord));
            int pageCount = (int)Math.Ceiling((float)recordCount / (float)rows);
            if (data == null) return this.Json("{ total = 0, page = 0, records = 0, rows = null }");

            var result = new
            {
                total = pageCount,
                page = page,
                records = recordCount,
                rows = (from objCategories in data
                        select new
                        {
                            id = objCategories.CategoryID,
                            cell = new string[] { 
                                objCategories.CategoryID.ToString(), 
                                objCategories.CategoryName, 
                                objCategories.Description, 
                                }
                        }).ToArray()
            };

            return Json(result);
        }
    }
}
