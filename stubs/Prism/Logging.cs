// Stand-in for Prism 2's logging contract (Microsoft.Practices.Composite.Logging), which no
// registry serves: only the members the shell calls.
namespace Microsoft.Practices.Composite.Logging
{
    public enum Category
    {
        Exception
    }

    public enum Priority
    {
        High
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
