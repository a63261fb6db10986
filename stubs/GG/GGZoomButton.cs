// Stand-in for the maker's shared library: GGZoomButton, the game's zoom button (a UIZoomButton).
public class GGZoomButton : UIZoomButton
{
	GGZoomButton(UIToolkit manager, string filename, int xPos, int yPos, int depth) : base(manager, filename, xPos, yPos, depth) {}

	public static new GGZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new GGZoomButton(manager, filename, xPos, yPos, depth);
	}
}
