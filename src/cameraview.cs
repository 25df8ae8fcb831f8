using UnityEngine;

[System.Serializable]
public class cameraview : MonoBehaviour
{
	public Transform head;
	public GameObject screen;
	public TextMesh text;
	
	private WebCamTexture webCamTexture;// 	текстура
	private int w,h;
	private float aspect = 1;
	private float scalex = 1, scaley = 1;
	private int step;
	
	private Color color = Color.red;	// цвет точки
	public Vector2 handPos = new Vector2(-1, -1);//	позиция точки
	private Vector2 newHandPos = new Vector2(-1, -1);//	новая позиция точки
	
		//	Start
	public virtual void Start()
	{	//	Для запуска проверкм кол-ва камер
		if (WebCamTexture.devices.Length > 0)
		{
			enabled = true;//	переключаем this в активное состояние
			string deviceName = WebCamTexture.devices[0].name;// 	получаем имя камеры
			webCamTexture = new WebCamTexture(deviceName, 1280, 720, 30);// 	создаем текстуру веб камеры
			webCamTexture.requestedHeight = 90;
			webCamTexture.requestedWidth = 160;
			webCamTexture.Play();// 	проигрыввем текстуру
			if (screen)screen.renderer.material.mainTexture = webCamTexture;// 	отображаем текстуру на текстуре screen
		}
		else
		{
			Object.Destroy(this);// 	если отсутствует устройство с камерой, удаляем скрипт, OnboardCamera
		}
	}
	

	public virtual void ScanTexture()
	{
		// Stays (-1, -1) when no sampled pixel passes the threshold.
		this.newHandPos = new Vector2(-1, -1);
		
		float pmin = 0.6f;
		Color pixel = Color.black;
		
		for (int y = step; y < this.h; y += step)
		{
			for (int x = step; x < this.w; x += step)
			{	
				pixel = webCamTexture.GetPixel(x, y);

				// Red share of brightness, e.g. (0.8, 0.1, 0.1) gives 0.8. Only shares above 0.6
				// count, and each later hit must be redder. A black pixel gives NaN, which fails
				// the comparison and is skipped.
				float p = pixel.r / (pixel.r + pixel.g + pixel.b);
				if (p > pmin)
				{

					pmin = p;
					this.newHandPos = new Vector2(x, y);
					this.color = pixel;

				}
			}
		// y cycle
		}
	}
	
	public virtual void Update()
	{
		if (!webCamTexture.didUpdateThisFrame)return;//	проверка обновлял ли текущий кадр
		
		if (w != webCamTexture.width || h != webCamTexture.height)
		{	// the real size is known only once the first frame has come
			w = webCamTexture.width;//получаем размеры камеры
			h = webCamTexture.height;
			aspect = 1f * h / w;// 	ratio экрана
			scalex = 1f / w;
			scaley = 1f / h;
			// Samples about 50 columns per row; for a width of 160 the step is 3.
			step = w/50;
			if (step < 1)step = 1;
		}
		
		ScanTexture();
		
		handPos = newHandPos;
		
		
		// Maps the pixel to a 0..1 fraction, centres it and scales it to 0.6 units, e.g. x = 80 of
		// 160 gives 0. A (-1, -1) position ends near the lower left.
		float nx = (handPos.x * scalex - 0.5f) * 0.6f;
		float ny = (handPos.y * scaley - 0.5f) * 0.6f * aspect;

		transform.position = head.position
				+ head.forward * 0.5f + nx * head.right + ny * head.up;
		text.text = "w: " + w + "  h: " + h + " step: " + step + "\n hx: " + handPos.x
			+ "\n hy: " + handPos.y;
		text.text += "\nxx: " + nx + "\n yy: " + ny;
		text.text += "\nhx: " + newHandPos.x + "\n nhy: " + newHandPos.y;
		
		text.color = color;
	}
	
	public virtual void Main()
	{
	}
}
