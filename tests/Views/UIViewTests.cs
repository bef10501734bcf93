/*
 * Tests the view framework's base behaviour with small views defined here. It covers per-frame
 * render batching and the model lifecycle hooks, collection views that pick prefabs by attribute
 * or resolver and keep child views by key, button click wiring and HideAndDrop. For the collection
 * test, prefabs are text files in the per-test data folder that name the view component type.
 * Resources.rootPath points there only during that test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.ViewTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Views {
    /// <summary>
    /// Records each lifecycle hook together with the model value at that moment, so the order of
    /// calls can be asserted.
    /// </summary>
    public class LogView : UIView<IAtom<int>> {
        public readonly List<string> log = new List<string>();
        protected override void WillModelReset() => log.Add("reset " + model.value);
        protected override void DidModelSet() => log.Add("set " + model.value);
        protected override void Render() => log.Add("render " + model.value);
    }

    [AttachView("Item")]
    public class Item : ViewModel {
        public Item(string key) : base(key) { }
    }

    [AttachViewResolver(typeof(OtherResolver))]
    public class Other : Item {
        public Other(string key) : base(key) { }
    }

    public class Bare : ViewModel {
        public Bare(string key) : base(key) { }
    }

    public class OtherResolver : IViewResolver {
        /// <summary>
        /// A key of none resolves to null, so that item gets no view.
        /// </summary>
        public string Resolve(IHasKey model) => model.key.ToString() == "none" ? null : "Other";
    }

    public class ItemView : UIView<Item> { }

    public class ListView : UIView<ICollectionViewModel> {
        /// <summary>
        /// Builds the children under the list's own transform on every render.
        /// </summary>
        protected override void Render() => model.Build(transform);
    }

    public class UIViewTests : TestBase {
        [Fact]
        public void RenderRunsOncePerFrameAfterAChangeAndNeverWithoutAModel() {
            var view = new GameObject("view").AddComponent<LogView>();
            IMutableAtom<int> a = Atom.Value(1), b = Atom.Value(7);
            view.model = a;
            a.value = 2;
            a.value = 3;
            Frames(2);
            view.model = b;
            a.value = 4;
            Frames(1);
            view.model = null;
            b.value = 8;
            Frames(1);
            // Setting a logs set 1 and renders once at once. The writes 2 and 3 collapse into one
            // render of 3. Swapping to b resets a first, so a=4 renders nothing. Setting null
            // resets b, so b=8 renders nothing.
            Assert.Equal(new[] { "set 1", "render 1", "render 3", "reset 3", "set 7", "render 7", "reset 7" }, view.log);
        }

        [Fact]
        public void CollectionItemsGetViewsByAttributeAndResolverAndKeepThemByKey() {
            Resources.rootPath = dataPath;
            // Each prefab file holds only the full type name of the component to attach.
            File.WriteAllText(Path.Combine(dataPath, "Item.prefab"), typeof(ItemView).FullName);
            File.WriteAllText(Path.Combine(dataPath, "Other.prefab"), typeof(ItemView).FullName);
            try {
                var keys = Atom.Value(new[] { "a", "b" });
                var list = new GameObject("list").AddComponent<ListView>();
                // Item a finds its prefab by AttachView. Other b uses its resolver attribute,
                // which returns Other.
                list.model = new CollectionViewModel(() => keys.value.Select(k => k == "a" ? new Item(k) : new Other(k)).ToArray<IHasKey>());
                var views = list.GetComponentsInChildren<ItemView>();
                Assert.Equal("a Item(Clone), b Other(Clone)", string.Join(", ", views.Select(v => v.model.key + " " + v.name)));

                keys.value = new[] { "c", "b" };
                Frames(1);
                var next = list.GetComponentsInChildren<ItemView>();
                Assert.Equal("c b", string.Join(" ", next.Select(v => v.model.key)));
                // b keeps the same view instance after the rebuild, while a's view is destroyed,
                // as Unity's bool conversion of views[0] shows.
                Assert.Same(views[1], next[1]);
                Assert.False(views[0]);

                var byResolver = new GameObject("other").AddComponent<ListView>();
                // With an explicit resolver, x maps to Other and Bare none maps to null, so only
                // one view is built.
                byResolver.model = new CollectionViewModel(() => new IHasKey[] { new Item("x"), new Bare("none") }, new OtherResolver());
                Assert.Equal("Other(Clone)", byResolver.GetComponentsInChildren<ItemView>().Single().name);
            } finally {
                // Clearing rootPath keeps later tests from loading prefabs from this folder.
                Resources.rootPath = null;
            }
        }

        [Fact]
        public void ClickRunsTheHandlerCurrentAtClickTime() {
            var buttons = new[] { new GameObject("a").AddComponent<Button>(), new GameObject("b").AddComponent<Button>() };
            var log = new List<string>();
            Action current = null;
            // Click reads the handler function on every tap, so the first tap, made while current
            // is null, does nothing.
            buttons.Click(() => current);
            Host.Tap(buttons[0].gameObject);
            current = () => log.Add("first");
            Host.Tap(buttons[0].gameObject);
            current = () => log.Add("second");
            Host.Tap(buttons[1].gameObject);
            Assert.Equal(new[] { "first", "second" }, log);
        }

        [Fact]
        public void HideAndDropDestroysTheViewAndAcceptsNull() {
            var view = new GameObject("view").AddComponent<LogView>();
            view.model = Atom.Value(1);
            view.HideAndDrop();
            Assert.False(view);
            // The log is still readable after destruction and ends with the model reset.
            // HideAndDrop on a null reference must not throw.
            Assert.Equal("reset 1", view.log.Last());
            ((LogView)null).HideAndDrop();
        }
    }
}
