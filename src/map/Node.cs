namespace IceCreamDragon.map
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    /// <summary>
    /// Represents the base class of Nodes.
    /// A world is created by various nodes on a continuous/abstract 2d plane.
    /// A node can be connected to any number of other nodes. It's essentially like a graph of nodes.
    /// By default it only holds its location.
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Neighbours are stored as integer indices. Each node keeps its own list, so linking here
        /// does not add the reverse link.
        /// </summary>
        private List<int> adjacent;
        public List<int> AdjacentNodes
        {
            get { return adjacent; }
        }

        private Vector2 position;

        public Vector2 Location
        {
            get { return position; }
        }

        public Node(Vector2 pos)
        {
            position = pos;
            adjacent = new List<int>();
        }
        public Node(Vector2 pos, int[] nodes)
        {
            position = pos;
            // Copies the given indices, so later changes to the caller's array do not affect this
            // node.
            adjacent = new List<int>(nodes);
        }
        public Node(Vector2 pos, List<int> nodes)
        {
            position = pos;
            adjacent = new List<int>(nodes);
        }

    }
}
