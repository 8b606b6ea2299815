/*
 * Drag item that reports press, drag start and drop to the UIQuackSnacks screen, playing pop
 * sounds on press and on drop; on release it passes the drop surface and its OriginalPosition to
 * PutItem.
 */
using UnityEngine;

public class UIDragDropItemQuack : UIDragDropItem
{
    public Vector3 OriginalPosition;

    protected override void OnDragEnd()
    {
        if (!interactable) return;
        // Ends only the touch that started this drag; another finger lifting is ignored.
        if (!enabled || mTouch != UICamera.currentTouch) return;

        // For 3D event types the drop surface comes from the last raycast hit; otherwise it is the
        // object under the current touch.
        if (UICamera.current.eventType == UICamera.EventType.UI_3D || UICamera.current.eventType == UICamera.EventType.World_3D)
        {
            StopDragging(UICamera.lastHit.collider != null ? UICamera.lastHit.collider.gameObject : null);
        }
        else
        {
            StopDragging(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
        }
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);

        if (isPressed)
        {
            UIBase<UIQuackSnacks>.Get.OnDragItemStart(transform);
            Singleton<AudioMgr>.Get.PlaySound("pop_a", "QuackSnacks/");
        }
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();
        UIBase<UIQuackSnacks>.Get.OnDragItemStart(transform);
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);

        if (UIBase<UIQuackSnacks>.Visible)
        {
            UIBase<UIQuackSnacks>.Get.PutItem(gameObject, surface, OriginalPosition);
            Singleton<AudioMgr>.Get.PlaySound("pop_b", "QuackSnacks/");
        }
    }
}
