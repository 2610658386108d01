namespace NwndEntFwk.Controllers
{
    using NwndEntFwk.Controllers.Base;

    /// <summary>
    /// Categories Controller
    /// </summary>
    public class CategoriesController : CategoriesControllerBase
    {
    }
}
