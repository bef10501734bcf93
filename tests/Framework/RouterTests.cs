/*
 * Records every SceneEvent a scene stack sends, by scene type. The tests check the order of Focus,
 * Unfocus, Pause, Resume and Destroy on push, overlay push, back and set.
 */
using System.Collections.Generic;
using DraneTro.Unity;
using Xunit;

namespace Tests.Framework {
    public class RouterTests {
        static readonly List<string> log = new List<string>();

        class Scene : IScene {
            public void ApplySceneEvent(SceneEvent e) => log.Add(GetType().Name + ":" + e);
        }

        class A : Scene { }
        class B : Scene { }
        class C : Scene { }

        [Fact]
        public void PushOverlayBackAndSetSendTheSceneEventsInOrder() {
            log.Clear();
            var router = new Router<Scene>();
            router.PushScene(() => new A(), false);
            router.PushScene(() => new B(), false);
            router.PushScene(() => new C(), true);
            // A plain push unfocuses the scene below. An overlay push (true) pauses the whole
            // stack, top first, and then focuses the new scene.
            Assert.Equal(new[] { "A:Focus", "A:Unfocus", "B:Focus", "B:Pause", "A:Pause", "C:Focus" }, log);

            log.Clear();
            Assert.False(router.RouteBack(new A()));
            Assert.True(router.RouteBack(router.activeScene));
            // RouteBack refuses any scene that is not the active instance. Going back destroys the
            // overlay, resumes the stack from the top down and refocuses B.
            Assert.Equal(new[] { "C:Destroy", "B:Resume", "A:Resume", "B:Focus" }, log);

            log.Clear();
            router.SetScene(() => new C());
            // SetScene clears the stack from the top down, giving each scene below Focus before
            // its Destroy. It then focuses the new scene, leaving nothing to go back to.
            Assert.Equal(new[] { "B:Destroy", "A:Focus", "A:Destroy", "C:Focus" }, log);
            Assert.False(router.canRouteBack);
        }

        [Fact]
        public void PushingATypeAlreadyOnTheStackDropsItAndWhatLiesAbove() {
            var router = new Router<Scene>();
            router.PushScene(() => new A(), false);
            router.PushScene(() => new B(), false);
            router.PushScene(() => new C(), false);
            log.Clear();
            router.PushScene(() => new B(), false);
            // Pushing B again unwinds the stack to below the old B, refocusing and destroying each
            // scene on the way. It then pushes a fresh B over A as a normal push.
            Assert.Equal(new[] { "C:Destroy", "B:Focus", "B:Destroy", "A:Focus", "A:Unfocus", "B:Focus" }, log);
            Assert.Equal(typeof(B), router.activeSceneType);
            router.RouteBack(router.activeScene);
            Assert.Equal(typeof(A), router.activeSceneType);
        }
    }
}
