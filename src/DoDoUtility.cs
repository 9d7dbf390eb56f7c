namespace DoDo.Utility
{
    // The scripts name this namespace with `using` only; nothing in it is used.
    internal static class NamespaceMarker
    {
    }
}
