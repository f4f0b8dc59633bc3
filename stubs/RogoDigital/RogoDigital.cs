// Stand-in for the RogoDigital package: the app only has a using of its namespace and calls nothing in it.
// A namespace with no types does not reach another assembly, so it holds one internal placeholder.
namespace RogoDigital
{
    internal static class Placeholder { }
}
