/*
 * Attaches each listed script to a camera tagged MainCamera, runs five frames and checks the
 * script is still found; a script exception throws through the Engine.Log handler set in Setup and
 * fails that case.
 */
using System;
using UnityEngine;
using Xunit;

// Scripts with no job of their own beyond running: image effects, render texture, debug and gizmo helpers, templates.
public class SmokeTests
{
	[Theory]
	[InlineData(typeof(Dream))]
	[InlineData(typeof(AnimationLuminanceEdgeBlur))]
	[InlineData(typeof(EnigmaShaderBlur))]
	[InlineData(typeof(ScreenRenderTexture))]
	[InlineData(typeof(DebugMenu))]
	[InlineData(typeof(DrawGizmoIcon))]
	[InlineData(typeof(GizmoText))]
	[InlineData(typeof(GizmoFloatingPoint))]
	[InlineData(typeof(HingeJointViewer))]
	[InlineData(typeof(RichPresence))]
	[InlineData(typeof(StartMenu_Control))]
	[InlineData(typeof(GameInterface))]
	public void LoadsAndRunsItsMessages(Type script)
	{
		Engine.Reset();
		Engine.Build(() =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent(script);
		});
		Engine.Frames(5);
		// Only survival and presence are checked, not any output.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(script));
	}
}
