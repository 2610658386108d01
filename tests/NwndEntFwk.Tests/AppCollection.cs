namespace NwndEntFwk.Tests
{
    /// <summary>
    /// Every test class shares one application: the library's settings are static
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<WebAppFixture>
    {
    }
}
