/*
 * Centers an NGUI UICenterOnChild on the widget whose array slot equals a menu value, so
 * menuWidget must list score, buildnote and option in that order.
 */
using UnityEngine;

public class NGUI_MenuWidgetSelector : MonoBehaviour
{
	public	enum		menu	:	int		{	score = 0, buildnote, option	};
	
	public	UICenterOnChild	cntOnChild;
	
	public	UIWidget[]		menuWidget;
	
	public	menu			startMenu	=	menu.buildnote;
	public	menu			cntMenu		=	menu.buildnote;


	void Start ()
	{
		// Centering on startMenu is deferred through AppTools by 0.1.
		AppTools.waitThenCallback(this,0.1f,()=>{
			cntOnChild.CenterOn( menuWidget[(int)startMenu].transform );
		});
	}

	Transform getCurrent()
	{
		return menuWidget[(int)cntMenu].transform;
	}
	
	public void	select()
	{
		cntOnChild.CenterOn( getCurrent() );
	}

	public void select( menu mn_ )
	{
		cntMenu = mn_;
		cntOnChild.CenterOn( getCurrent() );
	}
}
