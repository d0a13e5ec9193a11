// Stand-in for UnityEngine.UI: images, which draw nothing and keep their sprite or texture.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture _texture;

        public Texture texture
        {
            get => _texture;
            set => _texture = value;
        }
    }
}
