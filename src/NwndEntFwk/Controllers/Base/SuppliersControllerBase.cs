/*
 * Serves the Suppliers pages of an MVC site: forms for adding, updating, viewing and deleting one
 * supplier, several list pages, and JSON endpoints that feed a jqGrid with paged, sorted and
 * filtered rows. Writes from the modal forms, the list form and the inline grid all pass through
 * AddEditSuppliers, which copies a SuppliersModel onto a Suppliers business object and then calls
 * Insert or Update. Reads go through SuppliersBase. Paging is given as a row count and a skip
 * count, and sorting as a text expression that GetSortExpression reduces to a known column and
 * direction. Form POSTs that are invalid or fail rebuild a fresh view model rather than returning
 * the posted one.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.BusinessObject.Base;
using NwndEntFwkAPI.Domain;
using NwndEntFwkAPI.Models;
using NwndEntFwkAPI.ViewModels;
using NwndEntFwkAPI.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;




namespace NwndEntFwk.Controllers.Base
{
    /// <summary>
    /// Holds no fields, so every action builds its view model anew from the database or from
    /// constants. Redirects and view models name the controller "Suppliers" explicitly rather than
    /// deriving it.
    /// </summary>
    public class SuppliersControllerBase : Controller
    {
        #region Index

        // GET: Suppliers/Index
        public IActionResult Index()
        {
            return View();
        }

        #endregion // Index

        #region CRUD in Modal Form

        #region Add

        // GET: Suppliers/Add
        public IActionResult Add()
        {
            // Get/Create a View Model and send it in the response
            return GetAddViewModel();
        }


        // POST: Suppliers/Add
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Add(SuppliersViewModel viewModel, string returnUrl)
        {
            // Validation failures skip the save and fall through to GetAddViewModel, which
            // rebuilds the Add view while the errors stay in ModelState.
            if (ModelState.IsValid)
            {
                // After a successful save, returnUrl is followed only when Url.IsLocalUrl accepts
                // it. Anything else, including a null or empty value, goes to ListCrudRedirect.
                try
                {
                    // For Add, AddEditSuppliers creates a new Suppliers and calls Insert, so any
                    // exception from the business layer lands in the catch below.
                    AddEditSuppliers(viewModel, CrudOperation.Add, false);

                    // Redirect to view (possibly a referer URL)
                    if (Url.IsLocalUrl(returnUrl))
                        return Redirect(returnUrl);
                    else
                        return RedirectToAction(nameof(SuppliersController.ListCrudRedirect), "Suppliers");
                }
                catch (Exception ex)
                {
                    // Only one level is unwrapped: the inner exception's message if there is one,
                    // else the exception's own. It is added under the empty key, so it appears as
                    // a model-level error rather than a field error.
                    if (ex.InnerException != null)
                        ModelState.AddModelError("", ex.InnerException.Message);
                    else
                        ModelState.AddModelError("", ex.Message);
                }
            }

            // Get new View Model (values from the form are not preserved)
            return GetAddViewModel();
        }


        // Helper Function
        private IActionResult GetAddViewModel()
        {
            // Add starts from no SuppliersModel at all. Operation, the action name and the return
            // URL are carried to the view instead.
            var viewModel = new SuppliersViewModel()
            {
                // Clear up the Model entirely for an add 
                SuppliersModel = null,

                // Add View details
                Operation = CrudOperation.Add,
                ViewControllerName = "Suppliers",
                ViewActionName = "Add",
                ViewReturnUrl = "/Suppliers/ListCrudRedirect",
            };

            return View(viewModel);
        }

        #endregion

        #region Update

        // GET: Suppliers/Update
        public IActionResult Update(int id)
        {
            // Get/Create a View Model and send it in the response
            return GetUpdateViewModel(id);
        }

        // POST: Suppliers/Update
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Update(int id, SuppliersViewModel viewModel, string returnUrl)
        {
            // The route id is used only to reload the record for redisplay. The record that gets
            // saved is chosen by viewModel.SuppliersModel.SupplierID inside AddEditSuppliers.
            if (ModelState.IsValid)
            {
                try
                {
                    // For Update, AddEditSuppliers first loads the stored row, then overwrites it.
                    // On success the same local-URL check as in Add decides between returnUrl and
                    // ListCrudRedirect.
                    AddEditSuppliers(viewModel, CrudOperation.Update, false);

                    // Redirect to view (possibly a referer URL)
                    if (Url.IsLocalUrl(returnUrl))
                        return Redirect(returnUrl);
                    else
                        return RedirectToAction(nameof(SuppliersController.ListCrudRedirect), "Suppliers");
                }
                catch (Exception ex)
                {
                    // Same one-level unwrapping as in Add. Afterwards the view model is rebuilt
                    // from the stored record by id, not from the posted values.
                    if (ex.InnerException != null)
                        ModelState.AddModelError("", ex.InnerException.Message);
                    else
                        ModelState.AddModelError("", ex.Message);
                }
            }

            // Get new View Model (this overrides the one created in POST Update)
            return GetUpdateViewModel(id);
        }
        
        /// <summary>
        /// Loads the supplier by primary key, copies all twelve columns into a SuppliersModel and
        /// wraps it in an Update view model. Details repeats the same copy and AddEditSuppliers
        /// copies the other way, so a new column has to be added in all three places.
        /// </summary>
        public IActionResult GetUpdateViewModel(int id)
        {
            Suppliers objSuppliers = SuppliersBase.SelectByPrimaryKey(id);

            SuppliersModel objSuppliersModel = new SuppliersModel()
            {
                SupplierID = objSuppliers.SupplierID,
                CompanyName = objSuppliers.CompanyName,
                ContactName = objSuppliers.ContactName,
                ContactTitle = objSuppliers.ContactTitle,
                Address = objSuppliers.Address,
                City = objSuppliers.City,
                Region1 = objSuppliers.Region1,
                PostalCode = objSuppliers.PostalCode,
                Country = objSuppliers.Country,
                Phone = objSuppliers.Phone,
                Fax = objSuppliers.Fax,
                HomePage = objSuppliers.HomePage,
            };

            // URLReferrer records the Referer header of the current request, and is an empty
            // string when none was sent. When reached from a failed POST, it is the header of that
            // POST, not of the original GET.
            var viewModel = new SuppliersViewModel()
            {
                SuppliersModel = objSuppliersModel,

                Operation = CrudOperation.Update,
                ViewControllerName = "Suppliers",
                ViewActionName = "Update",
                ViewReturnUrl = "/Suppliers/ListCrudRedirect",
                URLReferrer = Request.Headers["Referer"].ToString(),
            };

            return View(viewModel);
        }

        #endregion

        #region Delete

        // POST: Suppliers/Delete
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Delete(int id, SuppliersViewModel viewModel, string returnUrl)
        {
            // Deletes by the route id and answers with JSON true. An exception from Delete is not
            // caught here and leaves the action as an error response.
            SuppliersBase.Delete(id);

            return Json(true);
        }

        #endregion

        #region Details

        // GET: Suppliers/Details
        public IActionResult Details(int id)
        {
            
                // Read-only view of one supplier, built with the same field copy as
                // GetUpdateViewModel. No Operation, controller name or action name is set on this
                // view model.
                Suppliers objSuppliers = SuppliersBase.SelectByPrimaryKey(id);

                SuppliersModel objSuppliersModel = new SuppliersModel()
                {
                    SupplierID = objSuppliers.SupplierID,
                    CompanyName = objSuppliers.CompanyName,
                    ContactName = objSuppliers.ContactName,
                    ContactTitle = objSuppliers.ContactTitle,
                    Address = objSuppliers.Address,
                    City = objSuppliers.City,
                    Region1 = objSuppliers.Region1,
                    PostalCode = objSuppliers.PostalCode,
                    Country = objSuppliers.Country,
                    Phone = objSuppliers.Phone,
                    Fax = objSuppliers.Fax,
                    HomePage = objSuppliers.HomePage,
                };

                var viewModel = new SuppliersViewModel()
                {
                    SuppliersModel = objSuppliersModel,

                    ViewReturnUrl = "/Suppliers/ListCrudRedirect",
                    URLReferrer = Request.Headers["Referer"].ToString(),                    
                };

                return View(viewModel);           
        }

        #endregion

        #endregion

        #region ListCrudRedirect

        // GET: Suppliers/ListCrudRedirect
        public IActionResult ListCrudRedirect()
        {
            // Target of the redirect after a successful Add or Update, and the ViewReturnUrl of
            // those form view models. It passes no model.
            return View();
        }

        #endregion // ListCrudRedirect

        #region ListReadOnly

        // GET: Suppliers/ListReadOnly
        public IActionResult ListReadOnly()
        {
            return View();
        }

        #endregion // ListReadOnly

        #region ListCrud

        // GET: Suppliers/ListCrud
        public IActionResult ListCrud()
        {
            // Starts from an empty view model for the ListCrud view. GetViewModel sets only the
            // controller and action names.
            SuppliersViewModel viewModel = GetViewModel("ListCrud");

            return View(viewModel);
        }

        // POST: Suppliers/ListCrud
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult ListCrud(string inputSubmit, SuppliersViewModel viewModel)
        {
            // Invalid input skips the save, but the page is re-rendered with a fresh view model in
            // either case.
            if (ModelState.IsValid)
            {
                CrudOperation crudOperation = CrudOperation.Add;

                // Only the exact, case-sensitive submit value "Update" selects an update. Any
                // other value, including null, adds a new supplier.
                if (inputSubmit == "Update")
                    crudOperation = CrudOperation.Update;

                try
                {
                    AddEditSuppliers(viewModel, crudOperation, false);
                }
                catch (Exception ex)
                {
                    // Unlike Add and Update, only the outer exception message is reported here.
                    ModelState.AddModelError("", ex.Message);
                }                
            }

            // Get new View Model (values from the form are already added to the existing View Model)
            var viewModelToSend = GetViewModel("ListCrud");

            return View(viewModelToSend);
        }

        #endregion // ListCrud

        #region ListSearch

        // GET: Suppliers/ListSearch
        public IActionResult ListSearch()
        {
            SuppliersViewModel viewModel = GetViewModel("ListSearch");

            return View(viewModel);
        }

        #endregion // ListSearch
        
        #region ListScrollLoad

        // GET: Suppliers/ListScrollLoad
        public IActionResult ListScrollLoad()
        {
            return View();
        }

        #endregion // ListScrollLoad

        #region ListInline

        // GET: Suppliers/ListInline
        public IActionResult ListInline()
        {
            // Same empty view model as ListCrud, differing only in the action name.
            SuppliersViewModel viewModel = GetViewModel("ListInline");

            return View(viewModel);
        }


        // POST: Suppliers/ListInlineAdd
        [HttpPost]
        public IActionResult ListInlineAdd([FromBody]SuppliersModel model)
        {
            // Wraps the JSON body in a view model because AddEditSuppliers reads from
            // viewModel.SuppliersModel. Exceptions from the save propagate out of this action.
            SuppliersViewModel viewModel = new SuppliersViewModel(); viewModel.SuppliersModel = model;

            // The save itself is the same Insert that the form Add performs.
            AddEditSuppliers(viewModel, CrudOperation.Add, true);

            // An empty JSON string is the whole success response.
            return Json("");
        }


        // POST: Suppliers/ListInlineUpdate
        [HttpPost]
        public IActionResult ListInlineUpdate([FromBody]SuppliersModel model)
        {
            // Update loads the existing row by the SupplierID in the body, then overwrites every
            // field from the body.
            SuppliersViewModel viewModel = new SuppliersViewModel(); viewModel.SuppliersModel = model;

            AddEditSuppliers(viewModel, CrudOperation.Update, true);

            return Json("");
        }

        #endregion // ListInline

        #region ListForeach

        // GET: Suppliers/ListForeach
        public IActionResult ListForeach(
                                string sidx,
                                string sord,
                                int? page
                        )
        {
            #region Crud - Foreach View

            // Page size and pager width both come from Functions rather than from the request.
            int numberOfRows = Functions.GetGridNumberOfRows();
            int numberOfPagesToShow = Functions.GetGridNumberOfPagesToShow();

            // A missing page means the first page; Convert only unwraps the nullable.
            int currentPage = (page == null) ? 1 : Convert.ToInt32(page);
            // Rows to skip for the requested page: page 3 with 10 rows per page gives 3*10-10 =
            // 20, so rows 21 to 30 are taken.
            int skipRows = (currentPage * numberOfRows) - numberOfRows;

            // The total count is unfiltered and fetched separately from the page. For example, 23
            // records at 10 per page gives ceiling(2.3) = 3 pages, and 0 records gives 0 pages.
            int recordCount = SuppliersBase.GetRecordCount();
            int totalPages = (int)Math.Ceiling((float)recordCount / (float)numberOfRows);

            // GetSortExpression blanks an unknown column or direction, so only names from its list
            // and asc or desc reach SelectSkipAndTake.
            List<Suppliers> listSuppliersData = SuppliersBase.SelectSkipAndTake(
                                                                            numberOfRows, 
                                                                            skipRows, 
                                                                            GetSortExpression(sidx, sord)
                                                                        );

            // Pairs of property name and display caption, in the order the columns are handed to
            // the view.
            string[,] suppliersFieldNames = new string[,] {
                { "SupplierID", "Supplier ID" },
                { "CompanyName", "Company Name" },
                { "ContactName", "Contact Name" },
                { "ContactTitle", "Contact Title" },
                { "Address", "Address" },
                { "City", "City" },
                { "Region1", "Region1" },
                { "PostalCode", "Postal Code" },
                { "Country", "Country" },
                { "Phone", "Phone" },
                { "Fax", "Fax" },
                { "HomePage", "Home Page" },
            };

            // Initialize where binary fields have to be left unsortable i.e. Name field (n)text type isn't sortable
            var unSortableFields = new List<string> { "HomePage",  };

            // The visible page window is worked out by Functions from the current page, the window
            // width and the total pages. EndPage below builds on the start computed here.
            int startPage = Functions.GetPagerStartPage(currentPage, numberOfPagesToShow, totalPages);

            // The view gets the raw sidx and sord, defaulting to SupplierID ascending.
            // FieldToSortWithOrder is trimmed, so "City" with an empty sord becomes "City" rather
            // than "City ".
            SuppliersForeachViewModel viewModel = new SuppliersForeachViewModel()
            {
                SuppliersData = listSuppliersData,

                SuppliersFieldNames = suppliersFieldNames,

                TotalPages = totalPages,
                CurrentPage = currentPage,
                FieldToSort = string.IsNullOrEmpty(sidx) ? "SupplierID" : sidx,
                FieldSortOrder = string.IsNullOrEmpty(sord) ? "asc" : sord,
                FieldToSortWithOrder = string.IsNullOrEmpty(sidx) ? "SupplierID" : (sidx + " " + sord).Trim(),
                NumberOfPagesToShow = numberOfPagesToShow,
                StartPage = startPage,
                EndPage = Functions.GetPagerEndPage(startPage, currentPage, numberOfPagesToShow, totalPages),

                UnsortableFields = unSortableFields
            };

            return View(viewModel);

            #endregion // Crud - Foreach View
        }
        #endregion // ListForeach


        #region Unbound
        // GET: Suppliers/Unbound
        public IActionResult Unbound()
        {
            // Both the GET and a failed POST use a view model with no SuppliersModel, since
            // nothing on this page is loaded from stored data.
            var viewModel = GetUnboundViewModel();

            return View(viewModel);
        }


        // POST: Suppliers/Unbound
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Unbound(SuppliersViewModel viewModel, string returnUrl)
        {
            // Nothing is saved here. A valid post only redirects: to returnUrl when it is local,
            // and to Home otherwise.
            if (ModelState.IsValid)
            {
                // Redirect to view (possibly a referer URL)
                if (Url.IsLocalUrl(returnUrl))
                    return Redirect(returnUrl);
                else
                    return RedirectToAction(nameof(HomeController.Index), "Home");
            }
            else
            {
                var viewModelToSend = GetUnboundViewModel();

                return View(viewModelToSend);
            }
        }

        // Helper Function
        private SuppliersViewModel GetUnboundViewModel()
        {
            // ViewReturnUrl points to /Home, matching the fallback redirect of the POST.
            var viewModel = new SuppliersViewModel()
            {
                // Clear up the Model entirely, since this is just a UI
                SuppliersModel = null,

                // Add View details
                ViewControllerName = "Suppliers",
                ViewActionName = "Unbound",
                ViewReturnUrl = "/Home",
            };

            return viewModel;
        }
        #endregion // Unbound

        #region Helper Functions

        /// <summary>
        /// Shared save path for every write action. Add starts from a new Suppliers, while any
        /// other operation loads the stored row by the model's SupplierID. All twelve columns are
        /// then overwritten from the model before Insert or Update is called. Because every column
        /// is copied, a field left null in the model replaces the stored value on update.
        /// </summary>
        void AddEditSuppliers(SuppliersViewModel viewModel, CrudOperation operation, bool isForListInline = false)
        {
            SuppliersModel objSuppliersModel = viewModel.SuppliersModel;

            Suppliers objSuppliers;

            // Get existing record from the Database
            if (operation == CrudOperation.Add)
            {
                objSuppliers = new Suppliers();
            }
            else
            {
                // The row is loaded first so that Update is called on an object that came from the
                // database. The copy below then replaces its values.
                objSuppliers = SuppliersBase.SelectByPrimaryKey(objSuppliersModel.SupplierID);
            }

            // Update the required values
            objSuppliers.SupplierID = objSuppliersModel.SupplierID;
            objSuppliers.CompanyName = objSuppliersModel.CompanyName;
            objSuppliers.ContactName = objSuppliersModel.ContactName;
            objSuppliers.ContactTitle = objSuppliersModel.ContactTitle;
            objSuppliers.Address = objSuppliersModel.Address;
            objSuppliers.City = objSuppliersModel.City;
            objSuppliers.Region1 = objSuppliersModel.Region1;
            objSuppliers.PostalCode = objSuppliersModel.PostalCode;
            objSuppliers.Country = objSuppliersModel.Country;
            objSuppliers.Phone = objSuppliersModel.Phone;
            objSuppliers.Fax = objSuppliersModel.Fax;
            objSuppliers.HomePage = objSuppliersModel.HomePage;

            // Any operation other than Add, not only Update, ends in Update.
            if (operation == CrudOperation.Add)
                objSuppliers.Insert();
            else
                objSuppliers.Update();
        }

        // Helper function to build a sort expression from a known column and direction
        private static string GetSortExpression(string sidx, string sord)
        {
            // Allow-list of columns accepted for sorting, matched without regard to case. A
            // matched name is passed on in the caller's casing.
            string[] sortableFields = { "SupplierID", "CompanyName", "ContactName", "ContactTitle", "Address", "City", "Region1", "PostalCode", "Country", "Phone", "Fax", "HomePage" };

            // An unknown column is blanked rather than rejected, so the request still goes ahead
            // with an empty column part.
            if (!string.IsNullOrEmpty(sidx) && !sortableFields.Contains(sidx, StringComparer.OrdinalIgnoreCase))
                sidx = string.Empty;

            // The direction must be asc or desc in any casing; anything else is blanked.
            if (!string.IsNullOrEmpty(sord) && !sord.Equals("asc", StringComparison.OrdinalIgnoreCase) && !sord.Equals("desc", StringComparison.OrdinalIgnoreCase))
                sord = string.Empty;

            // The parts are always joined with one space. For example, ("City", "desc") gives
            // "City desc", ("Bogus", "asc") gives " asc", and two null or empty inputs give a
            // single space.
            return sidx + " " + sord;
        }

        // Helper function to create an empty View Model for the given action
        private SuppliersViewModel GetViewModel(string actionName)
        {
            // Used by ListCrud, ListSearch and ListInline. Only the action name differs, and no
            // model or Operation is set.
            var viewModel = new SuppliersViewModel()
            {
                SuppliersModel = null,

                ViewControllerName = "Suppliers",
                ViewActionName = actionName,
            };

            return viewModel;
        }

        // Function to apply search filters
        List<Suppliers> GetFilteredData(
                            int? supplierID,
                            string companyName,
                            string contactName,
                            string contactTitle,
                            string address,
                            string city,
                            string region1,
                            string postalCode,
                            string country,
                            string phone,
                            string fax,
                            string sidx, 
                            string sord,
                            int rows, int startRowIndex, string sortExpression)
        {
            // Any supplied filter, meaning a non-null id or non-empty text, switches to the
            // dynamic WHERE query. With none, the plain paged select is used; both receive the
            // same row count, skip and sort expression. HomePage has no filter parameter.
            if (supplierID != null
                    || !string.IsNullOrEmpty(companyName)
                    || !string.IsNullOrEmpty(contactName)
                    || !string.IsNullOrEmpty(contactTitle)
                    || !string.IsNullOrEmpty(address)
                    || !string.IsNullOrEmpty(city)
                    || !string.IsNullOrEmpty(region1)
                    || !string.IsNullOrEmpty(postalCode)
                    || !string.IsNullOrEmpty(country)
                    || !string.IsNullOrEmpty(phone)
                    || !string.IsNullOrEmpty(fax)
                )
            {
                return SuppliersBase.SelectSkipAndTakeDynamicWhere(supplierID,
                                                                companyName,
                                                                contactName,
                                                                contactTitle,
                                                                address,
                                                                city,
                                                                region1,
                                                                postalCode,
                                                                country,
                                                                phone,
                                                                fax, rows, startRowIndex, sortExpression);
            }
            else
            {
                return SuppliersBase.SelectSkipAndTake(rows, startRowIndex, sortExpression);
            }
        }


        #region Grid Functions

        public IActionResult GridData(
            string sidx,
            string sord,
            int page,
            int rows,
            bool isforJqGrid = true
        )
        {
            #region Crud - JqGrid
            // Count of all suppliers, independent of paging, used for both records and total
            // pages.
            int allDataCount = SuppliersBase.GetRecordCount();

            // jqGrid pages start at 1, so page 2 with 20 rows skips 20.
            int skipRows = (page * rows) - rows;

            List<Suppliers> listSuppliersData = SuppliersBase.SelectSkipAndTake(
                                                                            rows,
                                                                            skipRows,
                                                                            GetSortExpression(sidx, sord)
                                                                        );

            // Pages are rounded up: 45 records at 20 rows gives ceiling(2.25) = 3.
            int totalPages = (int)Math.Ceiling((float)allDataCount / (float)rows);

            // For JqGrid Pager
            #region For JqGrid
            if (listSuppliersData is null)
            {
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            }
            else
            {
                // Shaped for the jqGrid JSON reader: total pages, the requested page echoed back,
                // the record count, and one entry per row.
                var jsonData = new
                {
                    total = totalPages,
                    page,
                    records = allDataCount,
                    rows = (
                                from objSuppliers in listSuppliersData
                                select new
                                {
                                    // id is the key jqGrid gives the row. cell holds the column
                                    // values as strings in grid column order, which is why
                                    // SupplierID goes through ToString; reordering the grid's
                                    // columns means reordering this array too.
                                    id = objSuppliers.SupplierID,

                                    cell = new string[]
                                            {                                                    
                                                objSuppliers.SupplierID.ToString(), 
                                                objSuppliers.CompanyName, 
                                                objSuppliers.ContactName, 
                                                objSuppliers.ContactTitle, 
                                                objSuppliers.Address, 
                                                objSuppliers.City, 
                                                objSuppliers.Region1, 
                                                objSuppliers.PostalCode, 
                                                objSuppliers.Country, 
                                                objSuppliers.Phone, 
                                                objSuppliers.Fax, 
                                                objSuppliers.HomePage, 
                                            }
                                }
                            ).ToArray()
                };

                return Json(jsonData);
            }
            #endregion //For JqGrid
            #endregion // Crud - JqGrid
        }

        public IActionResult GridDataWithFilters(
            string sidx, 
            string sord, 
            int page, 
            int rows, 
            string filters
        )
        {
            #region Crud - JqGrid
            // Every filter starts unset, with the id as null and the texts empty. The loop below
            // overwrites only the fields named in the rules.
            int? supplierID=null; string companyName=string.Empty; string contactName=string.Empty; string contactTitle=string.Empty; string address=string.Empty; string city=string.Empty; string region1=string.Empty; string postalCode=string.Empty; string country=string.Empty; string phone=string.Empty; string fax=string.Empty;
            
            if (!string.IsNullOrEmpty(filters))
            {
                // The filters text is the jqGrid search object. It is read as a loose dictionary
                // and its "rules" array is walked with dynamic access, so invalid JSON or an
                // object without "rules" throws.
                var jsonObj = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);

                foreach (dynamic rule in jsonObj["rules"])
                {
                    // Field names are compared in lower case, so any casing matches. A field not
                    // in this list is ignored, and a field repeated in the rules keeps its last
                    // value. A non-numeric supplier id makes Convert.ToInt32 throw.
                    if (rule.field.Value.ToLower() == "supplierid")
                        supplierID = Convert.ToInt32(rule.data.Value);

                    if (rule.field.Value.ToLower() == "companyname")
                        companyName = rule.data.Value;

                    if (rule.field.Value.ToLower() == "contactname")
                        contactName = rule.data.Value;

                    if (rule.field.Value.ToLower() == "contacttitle")
                        contactTitle = rule.data.Value;

                    if (rule.field.Value.ToLower() == "address")
                        address = rule.data.Value;

                    if (rule.field.Value.ToLower() == "city")
                        city = rule.data.Value;

                    if (rule.field.Value.ToLower() == "region1")
                        region1 = rule.data.Value;

                    if (rule.field.Value.ToLower() == "postalcode")
                        postalCode = rule.data.Value;

                    if (rule.field.Value.ToLower() == "country")
                        country = rule.data.Value;

                    if (rule.field.Value.ToLower() == "phone")
                        phone = rule.data.Value;

                    if (rule.field.Value.ToLower() == "fax")
                        fax = rule.data.Value;

                }


                // An id of -1 is set back to null so it does not narrow the search.
                if (supplierID == -1) supplierID = null;
            }

            // The count query and the page query get the same filters, so records and total pages
            // describe the filtered set rather than the whole table.
            int allDataCount = SuppliersBase.GetRecordCountDynamicWhere(supplierID,
                                                                    companyName,
                                                                    contactName,
                                                                    contactTitle,
                                                                    address,
                                                                    city,
                                                                    region1,
                                                                    postalCode,
                                                                    country,
                                                                    phone,
                                                                    fax);

            // Same skip arithmetic as GridData: page 4 with 10 rows skips 30.
            int skipRows = (page * rows) - rows;

            List<Suppliers> listSuppliersData = SuppliersBase.SelectSkipAndTakeDynamicWhere(
                                                                                supplierID,
                                                                                companyName,
                                                                                contactName,
                                                                                contactTitle,
                                                                                address,
                                                                                city,
                                                                                region1,
                                                                                postalCode,
                                                                                country,
                                                                                phone,
                                                                                fax,
                                                                                rows, 
                                                                                skipRows, 
                                                                                GetSortExpression(sidx, sord)
                                                                            );

            // Total pages come from the filtered count, so 7 matches at 5 rows gives ceiling(1.4)
            // = 2.
            int totalPages = (int)Math.Ceiling((float)allDataCount / (float)rows);

            // For JqGrid Pager
            #region For JqGrid
            if (listSuppliersData == null)
            {
                return Json("{ total = 0, page = 0, records = 0, rows = null }");
            }
            else
            {
                // Same row shape as GridData, with cells in the same column order, so a grid
                // layout reads both endpoints alike.
                var jsonData = new
                {
                    total = totalPages,
                    page,
                    records = allDataCount,
                    rows = (
                                from objSuppliers in listSuppliersData
                                select new
                                {
                                    id = objSuppliers.SupplierID,

                                    cell = new string[]
                                            {                                                    
                                                objSuppliers.SupplierID.ToString(), 
                                                objSuppliers.CompanyName, 
                                                objSuppliers.ContactName, 
                                                objSuppliers.ContactTitle, 
                                                objSuppliers.Address, 
                                                objSuppliers.City, 
                                                objSuppliers.Region1, 
                                                objSuppliers.PostalCode, 
                                                objSuppliers.Country, 
                                                objSuppliers.Phone, 
                                                objSuppliers.Fax, 
                                                objSuppliers.HomePage, 
                                            }
                                }
                            ).ToArray()
                };

                return Json(jsonData);
            }
            #endregion //For JqGrid
            #endregion // Crud - JqGrid
        }

        #endregion // Grid Functions

        #endregion // Helper Functions
    }
}
