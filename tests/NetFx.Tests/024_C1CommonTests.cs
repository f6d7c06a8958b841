using System.ComponentModel;
using C1.Common;
using Xunit;

namespace NetFx.Tests
{
    public class C1CommonTests
    {
        // A provider as a control of the suite hands it in: a bag over its property names.
        class Provider : IPropertyInheritanceProvider
        {
            public Provider(string[] names, Provider parent = null, int index = 0)
            {
                PropertyNames = names;
                InheritanceBag = new PropertyInheritanceBag(this, parent, index);
            }
            public string[] PropertyNames { get; }
            public PropertyInheritanceBag InheritanceBag { get; }
            public bool Initializing { get; set; }
            public IComponent Owner => null;
            public string DialogCaption => "";
            public string DialogCheckBoxCaption => "";
            public string DialogLabelCaption => "";
        }

        [Fact]
        public void PropertiesInheritAndOverrideThroughTheChain()
        {
            var parent = new Provider(new[] { "Font", "Style" });
            var child = new Provider(new[] { "Color", "Size" }, parent, 1);
            parent.InheritanceBag.Reinherit();

            Assert.Same(child, parent.InheritanceBag.GetChildProvider(1));
            Assert.Equal(PropertyInheritanceStateEnum.Inherited, parent.InheritanceBag.GetState());
            Assert.True(child.InheritanceBag.IsInherited(0));

            child.InheritanceBag.Disinherit(0);
            Assert.Equal(PropertyInheritanceStateEnum.Mixed, child.InheritanceBag.GetState());
            Assert.Equal(PropertyInheritanceStateEnum.Mixed, parent.InheritanceBag.GetState("Style"));
            Assert.Equal(PropertyInheritanceStateEnum.Inherited, parent.InheritanceBag.GetState("Font"));

            // overriding the parent's property overrides everything hanging from it
            parent.InheritanceBag.Disinherit(1);
            Assert.False(child.InheritanceBag.IsInherited(1));
            Assert.Equal(PropertyInheritanceStateEnum.Overriden, parent.InheritanceBag.GetState("Style"));
            Assert.Equal(-1, parent.InheritanceBag.GetPropIndex("Missing"));
        }

        [Fact]
        public void NothingChangesWhileTheProviderInitializes()
        {
            var p = new Provider(new[] { "A" }) { Initializing = true };
            p.InheritanceBag.Reinherit();
            Assert.False(p.InheritanceBag.IsInherited(0));
            p.Initializing = false;
            Assert.False(p.InheritanceBag.IsInherited(0));
        }
    }
}
