/*
 * Checks ScrollablePanel dragging and spring-back, first on the Shop's tile layer through host
 * commands, then on a hand-built panel driven by the local Drag helper. It then checks
 * CameraResizer's scale and extra resolution while the Screen size is set directly, and the
 * finally block puts back 640 by 960.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScrollingCameraTests : GameTest
{
	/// <summary>The Shop's panel drags its tiles along y only, and springs back inside its limits.</summary>
	[Fact]
	public void ShopTilesScrollAndSpringBack()
	{
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnShop");
		Transform layer = GameObject.Find("ph").transform;
		Vector3 start = layer.position;
		Do("drag scroller 2", "wait 2");
		Assert.Equal(start.x, layer.position.x);
		Assert.Equal(start.y + 0.6f, layer.position.y, 3);
		Do("drag scroller -2", "wait 2");
		Assert.Equal(start.y, layer.position.y, 3);
	}

	/// <summary>A horizontal panel starts at its right limit, takes only horizontal drags inside its area, and springs back to both limits.</summary>
	[Fact]
	public void HorizontalPanelLimits()
	{
		Start();
		Do("tap btnEn");
		GameObject view = new GameObject("view");
		view.AddComponent<Collider>().size = new Vector3(4, 4, 1);
		GameObject layer = new GameObject("layer");
		for (int i = 0; i < 6; i++)
		{
			GameObject tile = new GameObject("tile");
			tile.AddComponent<tk2dBaseSprite>();
			tile.transform.parent = layer.transform;
			tile.transform.localPosition = new Vector3(2 * i, 0, 0);
		}
		ScrollablePanel panel = view.AddComponent<ScrollablePanel>();
		panel.layerToScroll = panel.scrollArea = layer;
		panel.thisCollider = view.collider;
		panel.scrollOrientation = ScrollablePanel.ScrollOrientation.Horizontal;
		panel.enableScroll = true;
		Engine.Run(0.1f);
		// Six tiles two units apart span x 0 to 10, and the panel starts at its right limit with
		// the layer at x -2.
		Assert.Equal(-2f, layer.transform.position.x, 3);

		// A vertical drag is ignored by a horizontal panel, and so is a drag starting at x 5,
		// outside the 4-wide collider around the origin, so the layer stays at -2.
		Drag(view, new Vector2(0, -20), Vector2.zero);
		Drag(view, new Vector2(-20, 0), new Vector2(5, 0));
		Engine.Run(1);
		Assert.Equal(-2f, layer.transform.position.x, 3);
		Assert.Equal(0f, layer.transform.position.y);
		// A full leftward drag springs to the other limit, x -8, where the position ratio is 1.
		Drag(view, new Vector2(-20, 0), Vector2.zero);
		Engine.Run(2);
		Assert.Equal(-8f, layer.transform.position.x, 3);
		Assert.Equal(1f, panel.GetPositionRatio().x, 3);
		Drag(view, new Vector2(20, 0), Vector2.zero);
		Engine.Run(2);
		Assert.Equal(-2f, layer.transform.position.x, 3);
	}

	/// <summary>CameraResizer fits a smaller screen (extra resolution on the long side), keeps 1 up to fullArea and fits beyond it;
	/// a special camera inherits the main one, and a panel on it widens its clip area by the extra.</summary>
	[Fact]
	public void CameraScaleFollowsScreen()
	{
		Screen.width = 480;
		Screen.height = 800;
		try
		{
			Start();
			Do("tap btnEn");
			tk2dCamera main = Camera.main.GetComponent<tk2dCamera>();
			CameraResizer resizer = main.GetComponent<CameraResizer>();
			// These match a 640 by 960 base: 480/640 = 0.75, and 800/0.75 - 960 leaves 106.67
			// extra on y and none on x.
			Assert.Equal(0.75f, main.resolutionOverride[0].scale, 3);
			Assert.Equal(0f, resizer.extraResolution.x, 2);
			Assert.Equal(106.67f, resizer.extraResolution.y, 2);
			resizer.fullArea = new Vector2(1280, 1920);
			Screen.width = 800;
			Screen.height = 1200;
			// With fullArea 1280 by 1920 the factor stays 1 at 800 by 1200, while beyond it
			// 1600/640 gives 2.5, and a 320 width gives 320/640 = 0.5.
			Assert.Equal(1f, resizer.getScaleFactor());
			Screen.width = 1600;
			Screen.height = 2400;
			Assert.Equal(2.5f, resizer.getScaleFactor());
			Screen.width = 320;
			Assert.Equal(0.5f, resizer.getScaleFactor());

			GameObject other = new GameObject("other");
			tk2dCamera otherCam = other.AddComponent<tk2dCamera>();
			other.AddComponent<Tk2dCameraAssignation>();
			Engine.Run(0.1f);
			Assert.Same(main, otherCam.InheritConfig);
			// Tk2dCameraAssignation points InheritConfig at the main camera and is gone after one
			// run.
			Assert.Null(other.GetComponent<Tk2dCameraAssignation>());

			Screen.width = 480;
			Screen.height = 800;
			GameObject special = new GameObject("special");
			special.SetActive(false);
			tk2dCamera cam = special.AddComponent<CameraResizer>().GetComponent<tk2dCamera>();
			special.AddComponent<Collider>();
			ScrollablePanel panel = special.AddComponent<ScrollablePanel>();
			panel.mainCamera = cam;
			panel.layerToScroll = panel.scrollArea = new GameObject("layer");
			panel.scrollOrientation = ScrollablePanel.ScrollOrientation.Horizontal;
			special.SetActive(true);
			Engine.Run(0.1f);
			Assert.Same(main, cam.InheritConfig);
			// The special camera's viewport gets the 106.67 extra: y is half of it below, -53.33,
			// and w the whole.
			Assert.Equal(-53.33f, cam.viewportRegion.y, 2);
			Assert.Equal(106.67f, cam.viewportRegion.w, 2);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Screen.width = 640;
			Screen.height = 960;
		}
	}

	/// <summary>
	/// Converts the world start point to screen coordinates, then sends a drag start, one
	/// same-delta drag per frame for the frame count, and a drag end.
	/// </summary>
	static void Drag(GameObject on, Vector2 delta, Vector2 from, int frames = 10)
	{
		from = Camera.main.WorldToScreenPoint(from);
		EasyTouch.DragStart(on, from, delta);
		for (int i = 0; i < frames; i++)
		{
			EasyTouch.Drag(on, from, from, delta);
			Engine.Frame();
		}
		EasyTouch.DragEnd(on, from, from);
	}
}
