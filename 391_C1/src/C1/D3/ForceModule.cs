using C1.D3.Force;
using System.Collections.Generic;
using System.Runtime.Versioning;

namespace C1.D3
{
    /// <summary>
    /// Lowercase member names are kept so the force code can use x and y as they stand.
    /// </summary>
    internal interface IPoint
    {
        double x { get; set; }
        double y { get; set; }
    }
}

namespace C1.D3.Force
{
    /// <summary>
    /// Interface for force objects that can be added to a force layout instance.
    /// </summary>
    internal interface IForce
    {
        /// <summary>
        /// Called with the node list before force runs, so a force can prepare per-node state.
        /// </summary>
        void initialize(IList<Node> nodes);
        /// <summary>
        /// The alpha parameter defaults to zero when the caller passes none.
        /// </summary>
        void force(double alpha = 0);
    }

    /// <summary>
    /// An object that represents a link between two nodes.
    /// </summary>
    internal interface ILink
    {
        Node source { get; }
        Node target { get; }
        int index { get; set; }
    }
}
