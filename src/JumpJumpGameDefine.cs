/// <summary>
/// Holds global build flags as mutable static booleans that any code can read or change.
/// </summary>
public class JumpJumpGameDefine
{
	public static bool Pokemon_Version=false;
	public static bool DragonBall_Version=true;
	public static bool IsDebug=false;
}
