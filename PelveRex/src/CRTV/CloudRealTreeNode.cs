/*
 * The skinned tree row under its other name. The code names both this and TorraTixTreeNode with a
 * CRTV qualifier and draws rows of this kind through TorraTixTreeNode, so it is a subclass that adds
 * nothing.
 */
namespace CRTV
{
    public class CloudRealTreeNode : TorraTixTreeNode
    {
    }
}
