using System;

/// <summary>
/// A stub for the Monopinvokecallback attribute since the Unity version of mono doesn't have it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute {

	/// <summary>
	/// The type argument is accepted only so usage compiles, then ignored.
	/// </summary>
	public MonoPInvokeCallbackAttribute (Type type) { }

}
