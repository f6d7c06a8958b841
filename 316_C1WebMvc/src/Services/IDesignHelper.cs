/*
 * Reports whether code is running at design time through one read-only property.
 */
namespace C1.Web.Mvc.Services
{
    public interface IDesignHelper
    {
        bool IsDesignTime { get; }
    }
}
