// Stand-in of Firebase Analytics: a named parameter of an event.
namespace Firebase.Analytics
{
    /// <summary>
    /// Unlike Firebase's Parameter, this stub has no double constructor.
    /// </summary>
    public class Parameter
    {
        private readonly string name;
        private readonly object value;

        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public Parameter(string name, long value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }
}
