// Stand-in for NGUI's UISlider: a progress bar that the player moves; its value stays in 0..1.
public class UISlider : UIProgressBar
{
}
