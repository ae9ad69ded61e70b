/*
 * Three Portship action values; by declaration order Waiting is 0, Coming 1 and Leaving 2.
 */
namespace scene
{
	public enum PortshipAction
	{
		Waiting,
		Coming,
		Leaving
	}
}
