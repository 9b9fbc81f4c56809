/// <summary>
/// Turns an ink amount into display text, or Unlimited when infinite.
/// </summary>
public static class Formatter {
	public static string FormatInkVolume(int inkVolume, bool isInfinite = false)
	{
		if(isInfinite) {
			return "Unlimited";
		}
		return string.Format("{0}", inkVolume);
	}
}
