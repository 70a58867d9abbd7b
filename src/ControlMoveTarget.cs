/*
 * Lets the player drag an entity across the ground grid and then confirm or cancel where it goes.
 * Enable prepares the selected entity and records where it started, and LateUpdate snaps the move
 * target to the grid cell under the pointer while the mouse button is held. collided switches the
 * pulsing tint between the clash and normal colours. OnConfirmButton checks yard room and takes
 * coins for shop items before placing the entity, and OnCancelButton moves it back or destroys it.
 * Both then call Disable, which restores materials and colliders and clears the shared static
 * state.
 */
using UnityEngine;
using Holoville.HOTween;
using pumpkin.swf;

public class ControlMoveTarget : MonoBehaviour
{
    public static bool move;
    /// <summary>
    /// Object that is actually moved; it comes from getMoveTarget, so it may differ from the
    /// selected entity; null means no move is in progress.
    /// </summary>
    public static GameObject target;
    /// <summary>
    /// True for a just-bought entity, so cancelling destroys it instead of moving it back.
    /// </summary>
    public static bool newEntity;
    /// <summary>
    /// Start position, restored by OnCancelButton for entities that already existed.
    /// </summary>
    private static Vector3 oldPosition;

    /// <summary>
    /// Gate for LateUpdate; only Enable sets it true, and only for a movable or new target.
    /// </summary>
    public static bool enable = false;

    /// <summary>
    /// Current tint state; collided compares against it, so repeated calls with the same flag do
    /// nothing.
    /// </summary>
    private static bool isCollided;

    /// <summary>
    /// Returns whether moving started; with no current target or entity it only stores newEntity
    /// and returns false.
    /// </summary>
    public static bool Enable(bool pIsNew = false)
    {
        newEntity = pIsNew;
        enable = false;

        if (Control.currentTarget != null && Control.currentTargetEntity != null)
        {

            // The Rigidbody is added only when absent, and it is kinematic so physics forces never
            // move the entity.
            if (!Control.currentTargetEntity.GetComponent<Rigidbody>())
            {
                var rig = Control.currentTargetEntity.gameObject.AddComponent<Rigidbody>();
                rig.isKinematic = true;
            }

            // Every collider except the one on Control.currentTarget is switched off during the
            // move; Disable switches all of them back on.
            Collider[] cells = Control.currentTargetEntity.GetComponentsInChildren<Collider>();
            foreach (var cell in cells)
            {
                if (cell.gameObject != Control.currentTarget.gameObject)
                {
                    cell.enabled = false;
                }
            }

			isCollided = false;
			foreach (Renderer rend in Control.currentTargetEntity.GetComponentsInChildren<Renderer>())
			{
				// Reading rend.material gives the renderer its own material instance, whose name
				// gains " (Instance)"; Disable and collided rely on that suffix.
				rend.material.renderQueue = 7000;
				Color color = new Color(0.7f, 0.7f, 0.7f, 0.8f);
				// sharedMaterial is now that instance; its colour yo-yos endlessly between the
				// current colour and grey.
				HOTween.To(rend.sharedMaterial, 0.7f, new TweenParms().Prop("color", color).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).Id("pulseColor"));
			}
			

            // Entities tagged "children" start in the clash tint.
            if (Control.currentTargetEntity.tag == "children")
            {
                collided(true);
            } 


            target = Control.currentTargetEntity.getMoveTarget();
            var targetEntity = target.GetComponent<EntityBase>();
            // A non-movable existing entity is refused: target is cleared, enable stays false and
            // Control stays enabled.
            if (targetEntity.movable || newEntity)
            {
                Control.enableControl = false;
                oldPosition = target.transform.position;
                enable = true;
            }
            else
            {
                target = null;
            }
        }
        return enable;
    }

    /// <summary>
    /// Expects Control.currentTargetEntity to still be set. It stops the tweens, puts back the
    /// shared material, re-enables every collider, clears the selection and gives control back.
    /// </summary>
    public static void Disable()
    {
		foreach (Renderer rend in Control.currentTargetEntity.GetComponentsInChildren<Renderer>())
		{
			HOTween.Kill(rend.sharedMaterial);
			// Example: "Barn (Instance)" becomes "Barn"; if TextureManager has no such key, the
			// instance material stays.
			string matName = rend.sharedMaterial.name.Replace(" (Instance)", string.Empty);
			if (TextureManager.instance.materials.ContainsKey(matName))
			   rend.sharedMaterial = TextureManager.instance.materials[matName];
		}
		
        Collider[] cells = Control.currentTargetEntity.GetComponentsInChildren<Collider>();
        foreach (var cell in cells)
        {
            cell.enabled = true;
        }

        Control.instance.ChangeCurrentTarget(null);
        Control.currentTargetEntity = null;

		
        target = null;
        enable = false;
        Control.enableTargetChange = true;
        Control.Enable();
    }

    /// <summary>
    /// Order is yard room check, then coin payment, then placed(), then Disable. If a check fails,
    /// enable is cleared and Disable is skipped, so the entity stays selected and tinted while
    /// LateUpdate stops dragging it.
    /// </summary>
    public static void OnConfirmButton()
    {
		
        if (target == null)
        {
            return;
        }

        


        if (Control.currentTargetEntity != null)
        {

            if (Control.currentTargetEntity.shopItem != null)
            {
                if (Control.currentTargetEntity.WhoAmI == EntityTypes.ANIMAL && Control.currentTargetEntity.myBuildingObject != null)
                {
                    EntityYard yard = Control.currentTargetEntity.myBuildingObject.GetComponent<EntityYard>();
                    // Example: 4 slots available, 4 items and a maximum of 6 opens the room
                    // window; when available slots already equal the maximum, the check passes.
                    if (yard.stackSlotAvail <= yard.items.Count && yard.stackSlotAvail < yard.StackSlotMax)
                    {
                        GUID.instance.notEnoughtRoom(Control.currentTargetEntity, yard);
                        enable = false;
                        return;
                    }
                }

                if (Control.currentTargetEntity.shopItem.priceVal > 0)
                {
                    // A false return from RemoveItem means the coins could not be taken, so the
                    // not-enough window opens instead of placing.
                    if (!PlayerItems.RemoveItem("coin", Control.currentTargetEntity.shopItem.priceVal, Control.currentTargetEntity.gameObject, "buy"))
                    {
                        GUID.instance.notEnought(Control.currentTargetEntity);

                        enable = false;
                        return;
                    }
                }
            }

            
            Control.currentTargetEntity.placed();
        }

        Disable();
    }

    public static void OnCancelButton()
    {
        if (newEntity)
        {
            Entities.DestroyEntity(Control.currentTargetEntity.gameObject);
        }
        else
        {
            target.transform.position = oldPosition;
        }

        Training.changeState(EnableAction.ENTITY_MOVE_FAIL);
        // Only sets the entity's destroyRigidbody flag; acting on it is left to the entity.
        Control.currentTargetEntity.destroyRigidbody = true;

        Disable();
    }

    void LateUpdate()
    {

        // A destroyed or missing target also ends the move.
        if (!target)
        {
            enable = false;
        }

        if (!enable)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Moves only while the left button is held, the ray hits the ground mask within 100 units,
        // and no IMGUI control is active.
        if (Physics.Raycast(ray, out hit, 100, Control.instance.groundMask) && Input.GetMouseButton(0)
            && UnityEngine.GUIUtility.hotControl == 0)
        {
            // Snap: Floor(x / cellW + 2) * cellW. With cellW 1 and a hit at x 3.4, Floor(5.4)
            // gives 5, a two-cell offset. Height is kept.
            int add = 2;
            float nx = Mathf.Floor(hit.point.x / EntityBase.cellW + add) * EntityBase.cellW;
            float nz = Mathf.Floor(hit.point.z / EntityBase.cellH + add) * EntityBase.cellH;

            target.transform.position = new Vector3(nx, target.transform.position.y, nz);

        }
    }

    /// <summary>
    /// Ignored when nothing is selected or the flag is unchanged; otherwise it retints every
    /// renderer of the selected entity.
    /// </summary>
    public static void collided(bool flag)
    {
        if (Control.currentTargetEntity == null)
        {
            return;
        }

        if (flag == isCollided)
        {
            return;
        }

        isCollided = flag;

        Color color;

        if (isCollided)
        {
            color = new Color(1f, 0.4f, 0.4f, 0.8f);
        }
        else
        {
            color = new Color(.85f, .85f, .85f, 0.8f);
        }

        foreach (Renderer rend in Control.currentTargetEntity.gameObject.GetComponentsInChildren<Renderer>())
        {
            // A renderer already holding an instance material is already pulsing, so its colour is
            // reset and its first tween is restarted toward the new colour. Other renderers get an
            // instance and a new tween.
            if (rend.sharedMaterial.name.IndexOf(" (Instance)") >= 0)
            {
                rend.sharedMaterial.color = isCollided ? new Color(1f, 0.7f, 0.7f, 1f) : Color.white; 
               
                var tweeners = HOTween.GetTweenersByTarget(rend.sharedMaterial, false);
                if (tweeners.Count > 0)
                {
                    tweeners[0].ResetAndChangeParms(TweenType.To, 0.7f, new TweenParms().Prop("color", color).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear));
                }
            }
            else
            {
                rend.material.renderQueue = 7000;
                rend.sharedMaterial.color = isCollided ? new Color(1f, 0.7f, 0.7f, 1f) : Color.white;

                HOTween.To(rend.sharedMaterial, 0.7f, new TweenParms().Prop("color", color).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).Id("pulseColor"));
            }
        }
    }
}
