// Stand-in for the maker's in-app ad panel: logs where the panel would be made.
using UnityEngine;

public class AdPanel {
	public void CreateAdPanel(UIToolkit toolkit, UIAbstractContainer container, Rect rect, int columns, int rows, int depth) {
		Debug.Log("AdPanel: CreateAdPanel x " + rect.x + " y " + rect.y + " w " + rect.width + " h " + rect.height + " " + columns + "x" + rows + " depth " + depth);
	}
}
