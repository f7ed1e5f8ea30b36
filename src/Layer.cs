/// <summary>
/// The layers of the scene's objects.
/// </summary>
public static class Layer {

	public const int WHEEL = 8;
}
