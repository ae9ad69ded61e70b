/*
 * Two Portship types; by declaration order OYSTER is 0 and MUSCLE 1.
 */
namespace scene
{
	public enum PortshipType
	{
		OYSTER,
		MUSCLE
	}
}
