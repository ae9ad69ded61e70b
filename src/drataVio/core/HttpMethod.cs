/*
 * Wraps an HTTP verb name in a small type with shared GET and POST instances; ToString returns the
 * verb text.
 */
namespace drataVio.core {
    public class HttpMethod {
        public static readonly HttpMethod Get = new HttpMethod("GET");
        public static readonly HttpMethod Post = new HttpMethod("POST");

        readonly string _name;

        public HttpMethod(string _name) {
            this._name = _name;
        }

        public override string ToString() {
            return _name;
        }
    }
}
