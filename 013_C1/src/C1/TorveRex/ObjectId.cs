/*
 * Holds an integer number and a long generation value together as one object.
 */
namespace C1.TorveRex {
	internal class ObjectId {
		internal int Number;
		internal long Generation;
		internal ObjectId(int number, long generation)	{
			Generation = generation;
			Number = number;
		}
	}
}
