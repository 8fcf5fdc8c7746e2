// Stand-in for Spring.NET's Spring.Core, which the package registry does not serve: only the members
// that the services call.
namespace Spring.Context
{
    /// <summary>
    /// The objects that the configuration lists.
    /// </summary>
    public interface IApplicationContext
    {
    }
}
