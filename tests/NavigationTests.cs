/*
 * Tests NavigationManager and SplineController on their own: each test resets EngineHost and
 * builds a small scene through one registered load and one frame. Pages are Page children of the
 * manager that record their arguments and how often they were shown or hidden. The spline test
 * builds a path of three named points and steps frames by hand.
 */
using System;
using System.Collections.Generic;
using Pool.Animation;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	/// <summary>
	/// Keeps the last arguments and counts of shown and hidden calls so tests can check what the
	/// manager passed.
	/// </summary>
	class Page : NavigationElement
	{
		public object[] args;
		public int shown, hidden;
		public override void OnNavigatedTo(params object[] args) { this.args = args; shown++; }
		public override void OnNavigatedFrom() { hidden++; }
	}

	static NavigationManager nav;
	static Dictionary<string, Page> pages;

	static void BuildScene(string name, Action build)
	{
		// Reset first so no object from an earlier test stays; one frame runs after the load
		// before the test goes on.
		EngineHost.Reset();
		EngineHost.RegisterScene(name, build);
		EngineHost.LoadScene(name);
		EngineHost.Frame();
	}

	static void Pages()
	{
		pages = new Dictionary<string, Page>();
		BuildScene("T", () =>
		{
			nav = new GameObject("Nav").AddComponent<NavigationManager>();
			foreach (string id in new[] { "A", "B", "D1", "D2" })
			{
				GameObject go = new GameObject(id);
				go.transform.SetParent(nav.transform, false);
				// Only A starts active, so it is the page shown at first; D1 and D2 are used as
				// dialogs.
				go.SetActive(id == "A");
				pages[id] = go.AddComponent<Page>();
			}
		});
	}

	static bool Shown(string id) => pages[id].gameObject.activeSelf;

	[Fact]
	public void NavigateKeepsHistoryAndPassesArgs()
	{
		Pages();
		nav.Navigate("B", 7, "x");
		Assert.Equal(new object[] { 7, "x" }, pages["B"].args);
		Assert.False(Shown("A"));
		Assert.Equal(1, pages["A"].hidden);
		nav.Navigate("B");
		Assert.Equal(2, pages["B"].shown);
		// Navigating again to the shown page runs OnNavigatedTo once more with no arguments;
		// GoBack returns to A, also without arguments.
		Assert.Empty(pages["B"].args);
		pages["B"].GoBack();
		Assert.True(Shown("A"));
		Assert.False(Shown("B"));
		Assert.Empty(pages["A"].args);
	}

	[Fact]
	public void DialogsStackOverThePageAndCloseTopFirst()
	{
		Pages();
		nav.ShowDialog("D1", true);
		Assert.Equal(new object[] { true }, pages["D1"].args);
		nav.ShowDialog("D2");
		// D1 opened again after D2 is the top dialog, so the first close hides D1 and leaves D2.
		nav.ShowDialog("D1");
		Assert.True(Shown("A") && Shown("D1") && Shown("D2"));
		nav.CloseCurrentDialog();
		Assert.False(Shown("D1"));
		Assert.True(Shown("D2"));
		pages["D2"].GoBack();
		Assert.False(Shown("D2"));
		Assert.True(Shown("A"));
		// With no dialog left, this close hides nothing, so D1 was hidden exactly once.
		nav.CloseCurrentDialog();
		Assert.Equal(1, pages["D1"].hidden);
	}

	[Fact]
	public void SplineEndsOnItsLastPointAndCallsBackOnce()
	{
		SplineController spline = null;
		BuildScene("S", () =>
		{
			spline = new GameObject("Ball").AddComponent<SplineController>();
			spline.SplineRoot = new GameObject("Path");
			// Points are created CP10 first, yet the test expects the path to pass CP1 and end on
			// CP10, so they are taken by their number, not by name or creation order.
			spline.Duration = 0.5f;
			foreach ((string name, Vector3 p) in new[] { ("CP10", new Vector3(0, 1, 0)), ("CP1", new Vector3(1, 0, 0)), ("CP2", new Vector3(1, 1, 0)) })
			{
				GameObject point = new GameObject(name);
				point.transform.SetParent(spline.SplineRoot.transform, false);
				point.transform.position = p;
			}
		});
		int calls = 0;
		spline.StartInterpolation(() => calls++);
		// A third of the time covers a third of the length: CP1.
		for (int i = 0; i < 10; i++) EngineHost.Frame();
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), spline.transform.position) < 1e-3f);
		Assert.Equal(0, calls);
		// Thirty more frames run past the duration; the ball must sit exactly on the last point
		// and the callback must have run once.
		for (int i = 0; i < 30; i++) EngineHost.Frame();
		Assert.Equal(new Vector3(0, 1, 0), spline.transform.position);
		Assert.Equal(1, calls);

		spline.StartInterpolation(() => calls++);
		EngineHost.Frame();
		spline.StopInterpolation();
		Vector3 stopped = spline.transform.position;
		// After StopInterpolation the ball stays where it stopped and the stopped run's callback
		// never fires.
		for (int i = 0; i < 40; i++) EngineHost.Frame();
		Assert.Equal(stopped, spline.transform.position);
		Assert.Equal(1, calls);
	}
}
