namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Handler signature for group events carrying SlidingMenuGroupEventArgs.
	/// </summary>
	public delegate void SlidingMenuGroupEventHandler(object sender, SlidingMenuGroupEventArgs e);
}
