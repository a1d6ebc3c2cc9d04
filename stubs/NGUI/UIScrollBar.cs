// Stand-in for NGUI's UIScrollBar: a slider that scrolls a view.
public class UIScrollBar : UISlider
{
}
