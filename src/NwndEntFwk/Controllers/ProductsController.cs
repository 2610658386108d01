namespace NwndEntFwk.Controllers
{
    using NwndEntFwk.Controllers.Base;

    /// <summary>
    /// Products Controller
    /// </summary>
    public class ProductsController : ProductsControllerBase
    {
    }
}
