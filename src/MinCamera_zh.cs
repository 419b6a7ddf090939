/*
 * Shows a small picture-in-picture view of a target that is far from the main camera.
 * ShowMinCamera starts a timed sequence that enables this camera, which follows the target in
 * Update. Meanwhile OnGUI draws the camera's render texture as a square in the top-right corner
 * and then slides it off to the right. isShowMinCamera gates both Update and OnGUI, and it makes
 * further calls do nothing until the current sequence ends.
 */
using UnityEngine;
using System.Collections;

public class MinCamera_zh : MonoBehaviour {
	public RenderTexture minmap_texture;//小地图的渲染贴图texture
	public Material minmap_material;
	private Camera MinMapCamera;
	
	//小地图绘图区域的宽度，根据屏幕的宽度按照0.18的比例计算得出
	private float DrawArea;
	//位置信息:x坐标，y坐标，宽度，高度
	private Rect DrawFrame;
	//小地图的偏移量，默认为10
	public float offset = 10.0f;
	//小地图相机的初始偏移量
	private Vector3 offsetPos = new Vector3(0,0,-8.7f);
	//偏移矩形的起始x值，因为矩形在小地图显示时是从右往左依次存渲染的
	private int DrawFrameX;
	public float CameraSize;
	private bool isShowMinCamera = false;
	private int CamearMoveSpeed = 15;
	private bool isMoveOut = false;
	public Transform target = null;

    Transform LastTarget;

    Transform ThisTarget;
    Camera MainCamera;

    public static MinCamera_zh Instance;

    void Awake() {
        Instance = this;
        MainCamera = Camera.main;
        CameraBG = transform.FindChild("CameraBG");
        CameraFrame = transform.FindChild("CameraFrame");
    }
	
	// Use this for initialization
	void Start () {
		DrawArea = Screen.width * 0.18f;
		MinMapCamera = this.GetComponent<Camera>();
        MinMapCamera.orthographicSize = 2;
        // Each side of the square is 18% of the screen width; for example, a 1280 px wide screen
        // gives about 230 px. The square sits offset pixels from the top and right edges in GUI
        // coordinates.
        DrawFrame = new Rect(Screen.width - DrawArea - offset,offset,DrawArea,DrawArea);
        DrawFrameX = 0;
	}

    void InitCamera() {
        DrawFrameX = 0;
    }

    public void ShowMinCamera(Transform TargetTrans) {
        // Targets within 3 units horizontally of the main camera already show on screen, so no
        // view is opened for them.
        if (Mathf.Abs(TargetTrans.position.x - MainCamera.transform.position.x) > 3)
            StartCoroutine(showMinCamera(TargetTrans, 2f));
    }

	IEnumerator showMinCamera(Transform TargetTrans,float time)
	{

        if (isShowMinCamera == false) {
            MinMapCamera.enabled = true;
            CameraBG.renderer.enabled = true;
            CameraFrame.renderer.enabled = true;

            target = TargetTrans;
            isShowMinCamera = true;
            isMoveOut = true;
            // The view stays for time seconds, then gets 2 s to slide away before the camera and
            // its frame are turned off.
            yield return new WaitForSeconds(time);
            isMoveOut = false;
            yield return new WaitForSeconds(2f);

            isShowMinCamera = false;
            CameraBG.renderer.enabled = false;
            CameraFrame.renderer.enabled = false;
            MinMapCamera.enabled = false;
        }
	}

    Transform CameraBG;
    Transform CameraFrame;
	// Update is called once per frame
	void Update () {
        if (isShowMinCamera) {
            transform.position = target.position + offsetPos;
        }
	}
	//绘制小地图
	void OnGUI()
	{
		if(isShowMinCamera)
		{
			if(isMoveOut == true)
			{
				// On show, the frame jumps straight to its full position: with DrawFrameX at 230,
				// x is 1280 - 10 - 230 = 1040.
				if(DrawFrameX < DrawArea)
				{
					DrawFrameX = (int)DrawArea;
					DrawFrame.x = Screen.width - offset - DrawFrameX;
				}
				Graphics.DrawTexture(DrawFrame,minmap_texture,minmap_material);
			}
			else
			{
				// While sliding out, each OnGUI call subtracts 15 px and moves the frame right.
				// Drawing stops once DrawFrameX reaches -15 or below.
				if(DrawFrameX > - CamearMoveSpeed)
				{
					DrawFrameX -= CamearMoveSpeed;
					DrawFrame.x = Screen.width - offset - DrawFrameX;
					Graphics.DrawTexture(DrawFrame,minmap_texture,minmap_material);
				}

			}
		}
	}
}
