using UnityEngine;

/// <summary>
/// 	Example how to respond on hud button input.
///		GuiExample.cs registers itself automatically in the scene, there is no need to set that object 
///		in the sender or receiver callback object within the inspector.
///	</summary>
public class GuiExample : MonoBehaviour 
{
	void Start()
	{
		( (EasyGuiHud)FindObjectOfType( typeof( EasyGuiHud ) ) ).m_callbackObject = gameObject;
	}

	#region (callbacks)
	
	/// <summary>
	///		Respond to hud button input.
	/// </summary>
	/// <param name="a_name">
	///		A the callback buttonname <see cref="string"/>
	///	</param>
	private void OnGuiButton( string a_name )
	{
		if( "gt_button1" == a_name ) 
		{		
			Debug.Log( "Hooray! The example button was pressed at " + Time.time );
		}
	}
		
	#endregion // (callbacks)
}
