using System.Web.UI;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1ToolBar;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Help C1ToolBar to serialize its constructor arguments.
    /// </summary>
    public class C1ToolBarSerializer : C1BaseSerializer<C1ToolBar, object, object>
    {
        /// <summary>
        /// Create C1ToolBarSerializer
        /// </summary>
        public C1ToolBarSerializer(object serializableObject)
            : base(serializableObject)
        { }

        /// <summary>
        /// Create C1ToolBarSerializer
        /// </summary>
        public C1ToolBarSerializer(IComponentChangeService componentChangeService,
            object serializableObject)
            : base(componentChangeService, serializableObject)
        { }
    }
}
