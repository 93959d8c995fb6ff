using System.Collections.Generic;

namespace Game.UI
{
    /// <summary>An item showing a texture that loads in the background.</summary>
    public interface IHaveTexture
    {
        /// <summary>Called by LocalTextureLoader once the texture is on its widgets.</summary>
        void LocalTextureLoaded(List<UITexture> victims);
        bool TextureLoaded();
        bool Visible();
    }
}
