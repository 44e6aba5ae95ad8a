/// <summary>
/// The pointer object; hit sounds play on its AudioSource and screen shakes run on its
/// ScreenShake.
/// </summary>
public class MousePointer : MySingleton<MousePointer>
{
}
