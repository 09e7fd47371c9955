/// <summary>
/// Marks a method as a native callback for the given delegate type.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}
