/// <summary>
/// A UIElement that stores itself as the static Instance in Awake.
/// </summary>
public class VoidPortalMenu : UIElement
{
    public static VoidPortalMenu Instance;

    private void Awake()
    {
        Instance = this;
    }
}
