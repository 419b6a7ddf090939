/*
 * Serializable containers that link a key button to its up, down, left and right neighbours, with
 * a second neighbour set, grouped per scene.
 */
using System.Collections.Generic;

[System.Serializable]
public class BtnLink
{
	public tk2dUIItem keyBtn;
	public tk2dUIItem leftBtn;
	public tk2dUIItem rightBtn;
	public tk2dUIItem upBtn;
	public tk2dUIItem downBtn;


	//第二组备用按钮
	public tk2dUIItem leftBtn2;
	public tk2dUIItem rightBtn2;
	public tk2dUIItem upBtn2;
	public tk2dUIItem downBtn2;
}


[System.Serializable]
public class SceneBtnArr
{
	public List<BtnLink> btnArr;
	public List<BtnLink>[] btnArrs;
}
