// Stand-in of the Facebook SDK: the callback of FB.Init.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
