using C1.Web.Mvc;

namespace C1.JsonNet
{
    /// <summary>
    /// Specify the object support overwrite the json setting while serialization.
    /// </summary>
    public interface IJsonOperation
    {
        /// <summary>
        /// <see cref="JsonSetting"/> is used to provide the option of specific object while serialization.
        /// </summary>
        JsonSetting JsonSetting { get; }
    }
}
