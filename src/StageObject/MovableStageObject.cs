/*
 * Marks a physics object as pushable in the container puzzle. Awake records its world start
 * position and hides its selection marker. Pushes are rigidbody impulses, each with a sound.
 * SetOrginalPosition snaps the object back and stops it, and OnSelect shows or hides the marker.
 * The pause hooks do nothing.
 */
using UnityEngine;

namespace StageObject
{
    public class MovableStageObject : MonoBehaviour, IPausable
    {
        private Rigidbody thisRigidbody;

        public bool isSelected = false;

        Vector3 defaultPosition;

        public GameObject selectedMarkObject;

        [SerializeField]
        Kind kind;

        public bool isVerticalMovable = false;

        bool moving = false;

        public enum Kind
        {
            Container
        }

        public Kind GetObjectKind(){return kind;}


        public bool IsPaused { private set; get; }

        void Awake()
        {
            // This stores the world position, and SetOrginalPosition writes it back as a world
            // position.
            defaultPosition = this.transform.position;
            // AddImpulseForce depends on a Rigidbody on this same GameObject.
            thisRigidbody = GetComponent<Rigidbody>();
            if(selectedMarkObject != null)
            {
                selectedMarkObject.SetActive(false);
            }
        }

        public void AddImpulseForce(Vector3 direction)
        {
            // Impulse mode changes velocity at once by force divided by mass: a push of 10 on a
            // mass of 2 adds 5 units/s.
            thisRigidbody.AddForce(direction, ForceMode.Impulse);
            RENTELIO.SoundManager.Instance.PlaySE("CraneEnd");
        }

        public bool IsVerticalMovable()
        {
            return isVerticalMovable;
        }

        void Update()
        {

        }

        public void SetOrginalPosition()
        {
            transform.position = defaultPosition;
            // A push still under way is stopped too, so the object stays where it was put.
            thisRigidbody.velocity = Vector3.zero;
            thisRigidbody.angularVelocity = Vector3.zero;
        }

        public void OnSelect(bool value)
        {
            if(selectedMarkObject != null)
            {
                selectedMarkObject.SetActive(value);
            }
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }
    }

}
