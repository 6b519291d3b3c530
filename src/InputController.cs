// The kind of controller a PlayerInput reads (PlayerInput.InputType).
public enum InputController
{
}
