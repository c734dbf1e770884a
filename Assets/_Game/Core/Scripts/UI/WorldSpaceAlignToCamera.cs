using UnityEngine;
using Ixrito.UI;

/// <summary>
/// Special case version of AlignToCamera, for menus and HUDs
/// which are physically separate from the vector-world, but
/// which need to always be right up in our faces.
/// </summary>
public class WorldSpaceAlignToCamera : AlignToCamera
{


}
