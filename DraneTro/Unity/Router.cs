/*
 * Keeps scenes on a stack and drives their lifecycle events. A push either overlays the top,
 * pausing scenes from the top down to the nearest overlay, or takes focus from it, and a scene
 * type already on the stack is first popped together with everything above it, so each type
 * appears at most once. A pop destroys the scene, runs its cleanUp, calls OnDropped, resumes
 * scenes if it was an overlay and refocuses the new top. Subclasses observe all of this through
 * the four virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraneTro.Unity
{
	public class Router<TSceneBase>
		where TSceneBase : IScene
	{
		public Type activeSceneType
		{
			// Peek throws InvalidOperationException while the stack is empty, before the first
			// push.
			get { return m_stack.Peek().type; }
		}

		public TSceneBase activeScene
		{
			get { return m_stack.Peek().scene; }
		}

		public bool canRouteBack
		{
			// The bottom scene can never be routed back, only replaced through SetScene.
			get { return m_stack.Count > 1; }
		}

		private class SceneData
		{
			public Type type { get; private set; }
			public TSceneBase scene { get; private set; }
			public bool overlay { get; private set; }
			public Action cleanUp { get; private set; }

			public SceneData(Type type, TSceneBase scene, bool overlay, Action cleanUp = null)
			{
				this.type = type;
				this.scene = scene;
				this.overlay = overlay;
				this.cleanUp = cleanUp;
			}
		}

		private readonly Stack<SceneData> m_stack = new Stack<SceneData>();

		public void SetScene<TScene>(Func<TScene> sceneFactory, Action cleanUp = null)
			where TScene : TSceneBase
		{
			// Empties the stack from the top, destroying each scene in turn, then pushes the new
			// scene as an overlay; on an empty stack that pauses and unfocuses nothing.
			while (canRouteBack)
				RouteBackUnsafe();
			if (m_stack.Count > 0)
				RouteBackUnsafe();
			PushScene(sceneFactory, true, cleanUp);
		}

		public void PushScene<TScene>(Func<TScene> sceneFactory, bool overlay, Action cleanUp = null)
			where TScene : TSceneBase
		{
			Type sceneType = typeof(TScene);
			// Example: with A, B, C (C on top), pushing B pops C, then B, focusing A after each
			// pop, and only then builds the new B on top of A.
			if (m_stack.Any(o => o.type == sceneType))
			{
				while (activeSceneType != sceneType)
					RouteBackUnsafe();
				RouteBackUnsafe();
			}

			if (overlay)
				PauseScenes();
			else
			{
				if (m_stack.Count > 0)
					activeScene.ApplySceneEvent(SceneEvent.Unfocus);
			}

			TScene scene = sceneFactory();
			m_stack.Push(new SceneData(sceneType, scene, overlay, cleanUp));
			scene.ApplySceneEvent(SceneEvent.Focus);
			OnCreated(scene);
		}

		public bool RouteBack(TSceneBase scene)
		{
			if (scene == null)
				throw new ArgumentNullException("scene", "Scene is null");
			if (!canRouteBack)
				return false;

			// Only the active scene may close itself; any other reference returns false.
			if (!activeScene.Equals(scene))
				return false;
			
			RouteBackUnsafe();
			return true;
		}

		private void RouteBackUnsafe()
		{
			SceneData scene = m_stack.Pop();
			scene.scene.ApplySceneEvent(SceneEvent.Destroy);
			if (scene.cleanUp != null)
				scene.cleanUp();
			OnDropped(scene.scene);
			if (scene.overlay)
				UnpauseScenes();
			if (m_stack.Count > 0)
			{
				activeScene.ApplySceneEvent(SceneEvent.Focus);
			}
		}

		private void PauseScenes()
		{
			// The stack enumerates from top to bottom, and the loop stops after the first overlay,
			// inclusive; scenes below it were already paused when that overlay was pushed.
			foreach (var scene in m_stack)
			{
				scene.scene.ApplySceneEvent(SceneEvent.Pause);
				OnPaused(scene.scene);
				if (scene.overlay)
					break;
			}
		}

		private void UnpauseScenes()
		{
			// Runs after an overlay is popped and mirrors PauseScenes, resuming from the new top
			// down through the first overlay.
			foreach (var scene in m_stack)
			{
				scene.scene.ApplySceneEvent(SceneEvent.Resume);
				OnResumed(scene.scene);
				if (scene.overlay)
					break;
			}
		}

		/// <summary>
		/// Empty by default; runs after the new scene has received Focus, while OnDropped runs
		/// after Destroy and cleanUp.
		/// </summary>
		protected virtual void OnCreated(TSceneBase scene)
		{
		}

		protected virtual void OnDropped(TSceneBase scene)
		{
		}

		protected virtual void OnPaused(TSceneBase scene)
		{
		}

		protected virtual void OnResumed(TSceneBase scene)
		{
		}
	}
}
