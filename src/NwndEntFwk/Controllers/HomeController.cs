namespace NwndEntFwk.Controllers
{
    using Microsoft.AspNetCore.Mvc;

    /// <summary>
    /// Home Controller
    /// </summary>
    public class HomeController : Controller
    {
        /// <summary>
        /// Home Page
        /// </summary>
        /// <returns>action result</returns>
        public IActionResult Index()
        {
            return View();
        }
    }
}
