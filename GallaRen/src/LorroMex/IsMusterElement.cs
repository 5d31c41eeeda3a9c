namespace LorroMex
{
	/// <summary>
	/// Implemented by the clickable elements counted in CsMusterElementCollection.
	/// </summary>
	public interface IsMusterElement
	{
		/// <summary>
		/// Gibt an, ob dieses Element anklickbare Richtig ist
		/// </summary>
		bool IsClickOk {get;}
		/// <summary>
		/// Gibt an, ob das Element schon angeklickt ist
		/// </summary>
		bool IsClicked {get;set;}

		/// <summary>
		/// Highlights the element only if it should have been clicked.
		/// </summary>
		void MarkIfOk();
	}
}
