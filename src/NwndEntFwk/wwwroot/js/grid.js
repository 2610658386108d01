// Grid defaults and the column model of each entity, shared by every grid page.
// The first column of a column model is the entity's key.
$.extend($.jgrid.defaults, { datatype: "json", rowNum: 10, pager: true, viewrecords: true, height: "auto", autoencode: true });

var grids = {
    Categories: [
        { name: "CategoryID", label: "Category ID", key: true, sorttype: "int", width: 90 },
        { name: "CategoryName", label: "Category Name", editable: true },
        { name: "Description", label: "Description", editable: true, search: false, width: 300 }
    ],
    Suppliers: [
        { name: "SupplierID", label: "Supplier ID", key: true, sorttype: "int", width: 80 },
        { name: "CompanyName", label: "Company Name", editable: true },
        { name: "ContactName", label: "Contact Name", editable: true },
        { name: "ContactTitle", label: "Contact Title", editable: true },
        { name: "Address", label: "Address", editable: true },
        { name: "City", label: "City", editable: true, width: 100 },
        { name: "Region1", label: "Region", editable: true, width: 80 },
        { name: "PostalCode", label: "Postal Code", editable: true, width: 80 },
        { name: "Country", label: "Country", editable: true, width: 100 },
        { name: "Phone", label: "Phone", editable: true, width: 110 },
        { name: "Fax", label: "Fax", editable: true, width: 110 },
        { name: "HomePage", label: "Home Page", editable: true, search: false }
    ],
    Products: [
        { name: "ProductID", label: "Product ID", key: true, sorttype: "int", width: 80 },
        { name: "ProductName", label: "Product Name", editable: true },
        { name: "SupplierID", label: "Supplier ID", editable: true, sorttype: "int", width: 80 },
        { name: "CategoryID", label: "Category ID", editable: true, sorttype: "int", width: 80 },
        { name: "QuantityPerUnit", label: "Quantity Per Unit", editable: true },
        { name: "UnitPrice", label: "Unit Price", editable: true, sorttype: "number", summaryType: "sum", width: 80 },
        { name: "UnitsInStock", label: "Units In Stock", editable: true, sorttype: "int", summaryType: "sum", width: 80 },
        { name: "UnitsOnOrder", label: "Units On Order", editable: true, sorttype: "int", summaryType: "sum", width: 80 },
        { name: "ReorderLevel", label: "Reorder Level", editable: true, sorttype: "int", summaryType: "sum", width: 80 },
        {
            name: "Discontinued", label: "Discontinued", editable: true, width: 80,
            formatter: "checkbox", edittype: "checkbox", editoptions: { value: "True:False" },
            stype: "select", searchoptions: { value: ":All;true:Yes;false:No" }
        }
    ]
};

// The entity of the page
var entity = $("body").data("entity");

// A copy of an entity's column model, with extra columns after it
function columns(name, extraColumns) {
    return $.extend(true, [], grids[name]).concat(extraColumns || []);
}

// Options of a grid over an action of an entity's controller, sorted by its key
function gridOptions(name, action, options) {
    return $.extend({ url: "/" + name + "/" + action, colModel: columns(name), sortname: grids[name][0].name }, options);
}

// The filters of GridDataWithFilters that keep the rows whose field equals the value
function equalFilter(field, value) {
    return JSON.stringify({ groupOp: "AND", rules: [{ field: field, op: "eq", data: String(value) }] });
}

// Delete a row of the page's grid with the page's antiforgery token, then reload it
function deleteRow(id) {
    if (id == null) return;
    $.post("/" + entity + "/Delete/" + id, { __RequestVerificationToken: $("input[name=__RequestVerificationToken]").val() })
        .done(function () { $("#grid").trigger("reloadGrid"); })
        .fail(function () { alert("The row was not deleted."); });
}
