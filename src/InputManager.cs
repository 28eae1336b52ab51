public static class InputManager
{
    private static InputMaster input;

    /// <summary>
    /// One shared input, enabled when first asked for.
    /// </summary>
    public static InputMaster Input
    {
        get
        {
            if (input == null)
            {
                input = new InputMaster();
                input.Enable();
            }
            return input;
        }
    }
}
