using System;
using System.IO;

namespace tests
{
    // What the game's Debug lines and the server stand-in's "action name {params}" lines print to the
    // console while it is open.
    public sealed class Printed : IDisposable
    {
        private readonly TextWriter _previous = Console.Out;
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _writer;

        public Printed()
        {
            Console.SetOut(TextWriter.Synchronized(_text));
            _writer = Console.Out;
        }

        public string text
        {
            get
            {
                lock (_writer)
                {
                    return _text.ToString();
                }
            }
        }

        public bool Has(string part)
        {
            return text.Contains(part);
        }

        public void Dispose()
        {
            Console.SetOut(_previous);
        }
    }
}
