/*
 * Checks small helpers: BooleanTester edge flags, the List Shuffle extension, CalculateBounds over
 * a sprite tree built by the local Sprite helper, and, after Start, TweenManager counting and
 * AlphaAnimation colouring run by Engine.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
	/// <summary>Edges are measured against the previous sample, starting from the one given.</summary>
	[Fact]
	public void BooleanTesterEdges()
	{
		// The constructor value acts as the previous sample, so a repeated true gives no edge; the
		// parameterless form later reports a rise on true, as if its previous sample were false.
		BooleanTester t = new BooleanTester(true);
		t.updateStates(true);
		Assert.False(t.changeToPositive || t.changeToNegative || t.toggle);
		t.updateStates(false);
		Assert.True(t.changeToNegative && t.toggle && !t.changeToPositive);
		t.updateStates(false);
		Assert.False(t.changeToPositive || t.changeToNegative || t.toggle);
		t.updateStates(true);
		Assert.True(t.changeToPositive && t.toggle && !t.changeToNegative);
		t = new BooleanTester();
		t.updateStates(true);
		Assert.True(t.changeToPositive);
	}

	/// <summary>Shuffle keeps the items and puts any of them first; empty and single lists stay as they are; a list over 255 items ends.</summary>
	[Fact]
	public void ShuffleKeepsItemsInAnyOrder()
	{
		HashSet<int> firsts = new HashSet<int>();
		// Each of 200 shuffles of five items must keep the same items, and between them every item
		// must come first at least once.
		for (int i = 0; i < 200; i++)
		{
			List<int> list = Enumerable.Range(0, 5).ToList();
			list.Shuffle();
			Assert.Equal(Enumerable.Range(0, 5), list.OrderBy(x => x));
			firsts.Add(list[0]);
		}
		Assert.Equal(5, firsts.Count);
		List<int> one = new List<int> { 7 };
		one.Shuffle();
		new List<int>().Shuffle();
		Assert.Equal(7, one[0]);
		List<int> big = Enumerable.Range(0, 300).ToList();
		// Runs on a task with a five second limit, so a shuffle that never ends fails the test
		// instead of hanging it.
		Assert.True(Task.Run(() => big.Shuffle()).Wait(5000));
		Assert.Equal(Enumerable.Range(0, 300), big.OrderBy(x => x));
	}

	/// <summary>Bounds take the object and its renderers' positions, z relative to the root; inactive children and grandchildren as asked.</summary>
	[Fact]
	public void CalculateBoundsCoversChildrenAsAsked()
	{
		GameObject root = Sprite("root", null, new Vector3(1, 1, 5));
		GameObject child = Sprite("child", root, new Vector3(3, 0, 0));
		Sprite("grandchild", child, new Vector3(0, 4, 0));
		Sprite("hidden", root, new Vector3(-10, 0, 0)).SetActive(false);

		// Worked numbers: the child sits at (4,1), the grandchild at (4,5) and the inactive child
		// at (-9,1). With all of them included, min is (-9,1) and max (4,5), and z is 0 because it
		// is taken relative to the root at z 5.
		Bounds all = ExtensionMethod.CalculateBounds(root);
		Assert.Equal(new Vector3(-9, 1, 0), all.min);
		Assert.Equal(new Vector3(4, 5, 0), all.max);
		// Leaving out the inactive child raises min to the root's own (1,1).
		Bounds active = root.CalculateBounds(true, true);
		Assert.Equal(new Vector3(1, 1, 0), active.min);
		// Without the grandchild the top stays at y 1, so max is (4,1).
		Bounds direct = ExtensionMethod.CalculateBounds(root, false);
		Assert.Equal(new Vector2(-9, 1), (Vector2)direct.min);
		Assert.Equal(new Vector2(4, 1), (Vector2)direct.max);
	}

	/// <summary>TweenManager's count logs "Finished"; AlphaAnimation applies its color each frame.</summary>
	[Fact]
	public void TweenAndAlphaAnimation()
	{
		Start();
		GameObject go = new GameObject("fx");
		TweenManager tween = go.AddComponent<TweenManager>();
		AlphaAnimation alpha = go.AddComponent<AlphaAnimation>();
		alpha.sprites = new[] { Sprite("s", go, Vector3.zero).GetComponent<tk2dBaseSprite>() };
		alpha.texts = new[] { new GameObject("t").AddComponent<tk2dTextMesh>() };
		alpha.color = new Color(1, 1, 1, 0.25f);
		Engine.Run(0.1f);
		Assert.Same(tween, TweenManager.i);
		Assert.Equal(0.25f, alpha.sprites[0].color.a);
		Assert.Equal(0.25f, alpha.texts[0].color.a);

		StringWriter log = new StringWriter();
		Console.SetOut(log);
		int count = 30;
		// Counting 30 over 0.5 s with TurnWhite, then 0.7 s of frames, must log Finished and leave
		// the text fully opaque.
		tween.CountOneNumber(ref count, 0.5f);
		alpha.TurnWhite();
		Engine.Run(0.7f);
		Assert.Contains("Finished", log.ToString());
		Assert.Equal(1f, alpha.texts[0].color.a);
		Assert.Empty(Engine.Errors);
	}

	static GameObject Sprite(string name, GameObject parent, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<tk2dBaseSprite>();
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}
}
