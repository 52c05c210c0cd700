// Stand-in for the CodeTitans JSON library: the members the game reads, handing on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace CodeTitans.JSon
{
    internal class JSonElement : IJSonObject
    {
        private readonly JsonElement element;

        internal JSonElement(JsonElement element)
        {
            this.element = element;
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public int Int32Value
        {
            get
            {
                if (element.ValueKind == JsonValueKind.String)
                    return int.Parse(element.GetString(), CultureInfo.InvariantCulture);
                return (int)element.GetDouble();
            }
        }

        public string StringValue
        {
            get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); }
        }

        public IJSonObject this[int index]
        {
            get { return new JSonElement(element[index]); }
        }

        public IJSonObject this[string name]
        {
            get { return new JSonElement(element.GetProperty(name)); }
        }

        public bool Contains(string name)
        {
            JsonElement value;
            return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value);
        }
    }
}
