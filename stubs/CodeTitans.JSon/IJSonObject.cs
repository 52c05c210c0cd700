// Stand-in for the CodeTitans JSON library: the members the game reads, handing on to System.Text.Json.
namespace CodeTitans.JSon
{
    public interface IJSonObject
    {
        int Count { get; }
        int Int32Value { get; }
        string StringValue { get; }
        IJSonObject this[int index] { get; }
        IJSonObject this[string name] { get; }
        bool Contains(string name);
    }
}
