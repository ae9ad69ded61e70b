/*
 * The two sex values; by declaration order MALE is 0 and FEMALE 1.
 */
namespace drataVio.models.types
{
    public enum Sex
    {
        MALE,
        FEMALE
    }
}
