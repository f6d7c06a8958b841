/*
 * Defines forces for a node layout. A base class holds the node list, an iteration count and a
 * strength factor with chainable setters, and a rectangle collision force pushes overlapping nodes
 * apart by changing their velocities. initialize must receive the nodes before force runs.
 */
namespace C1.Android.Chart
{
    internal abstract class BaseForce : IForce
    {
        protected int _iterations = 1;
        protected double de = 1;

        protected System.Collections.Generic.IList<Node> nodes;

        protected BaseForce()
        {
        }

        public abstract void force(double alpha = 0);

        public int iterations { get { return _iterations; } }

        public BaseForce setIterations(int iterations)
        {
            _iterations = iterations;
            return this;
        }

        public BaseForce setStrength(double strength)
        {
            de = strength;
            return this;
        }

        public virtual void initialize(System.Collections.Generic.IList<Node> nodes)
        {
            this.nodes = nodes;
        }
    }

    internal class CollideRect : BaseForce, IForce
    {
        public CollideRect() : base()
        {
            // By default the collision runs two passes at half strength.
            _iterations = 2;
            de = 0.5;
        }

        public override void force(double alpha = 0)
        {
            var len = nodes.Count;
            // A gap of 4 is added to the combined rx and ry of each pair.
            var r = 4;
            for (var k = 0; k < iterations; ++k)
            {
                for (var i = 0; i < len; ++i)
                {
                    var j = i + 1;
                    Node node1 = nodes[i];
                    for (; j < len; ++j)
                    {
                        Node node2 = nodes[j];
                        // Positions are compared after adding this step's velocity, so pairs that
                        // are about to overlap are pushed apart too.
                        var x = (node1.x + node1.vx) - node2.x - node2.vx;
                        var y = (node1.y + node1.vy) - node2.y - node2.vy;

                        var absX = System.Math.Abs(x);
                        var absY = System.Math.Abs(y);

                        var overXRange = node1.rx + node2.rx + r;
                        var overYRange = node1.ry + node2.ry + r;
                        // collide
                        if (absX < overXRange && absY < overYRange)
                        {
                            // The push acts only along the axis where the centres are further
                            // apart. For example, rx 5 on both nodes gives a range of 14; with x =
                            // -10 at strength 0.5 the value is 2, so node1.vx drops by 2 and
                            // node2.vx rises by 2.
                            if (absX > absY)
                            {
                                absX = (absX - overXRange) * (x < 0 ? -de : de);
                                node1.vx -= absX;
                                node2.vx += absX;
                            }
                            else
                            {
                                absY = (absY - overYRange) * (y < 0 ? -de : de);
                                node1.vy -= absY;
                                node2.vy += absY;
                            }
                        }
                    }
                }
            }
        }
    }
}
