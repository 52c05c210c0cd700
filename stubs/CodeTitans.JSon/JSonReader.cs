// Stand-in for the CodeTitans JSON library: the members the game reads, handing on to System.Text.Json.
using System.Text.Json;

namespace CodeTitans.JSon
{
    public class JSonReader
    {
        public IJSonObject ReadAsJSonObject(string input)
        {
            using (JsonDocument document = JsonDocument.Parse(input))
                return new JSonElement(document.RootElement.Clone());
        }
    }
}
