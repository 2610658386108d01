namespace NwndEntFwk.Controllers
{
    using NwndEntFwk.Controllers.Base;

    /// <summary>
    /// Suppliers Controller
    /// </summary>
    public class SuppliersController : SuppliersControllerBase
    {
    }
}
