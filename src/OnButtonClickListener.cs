/// <summary>
/// Callback contract receiving a clicked button's name and numeric id.
/// </summary>
public interface OnButtonClickListener
{
	void OnButtonClick(string buttonName,int buttonId);
}
