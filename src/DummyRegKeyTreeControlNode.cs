/*
 * An empty tree node type that serves as the placeholder child of a collapsed key node.
 */
namespace BelviRio
{
    class DummyRegKeyTreeControlNode : TreeNodeEx
    {
        public DummyRegKeyTreeControlNode()
        {
        }
    }
}
