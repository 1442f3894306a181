/*
 * Drives the player body on the navigation mesh, either with tank-style moves and turns relative
 * to its own facing or with free movement along world axes, and also handles teleporting, showing,
 * hiding, pausing and death. Awake leaves the agent and looking area off, so Enabled or
 * SetNewPosition must run before any movement takes effect. Enabled, Invisible and Disabled each
 * switch a different set of agent, renderers, shade, colliders and flashlight, and the flag set by
 * SetActiveFlashLight decides whether they touch the light. OnPause and OnResume freeze and
 * restart both the agent and the blood particles.
 */
using UnityEngine;
using RENTELIO;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;

namespace StageObject
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class PlayerEntity : MonoBehaviour
    {

        NavMeshAgent navMeshAgent;

        public GameObject bodyObject;
        public GameObject shade;
        public GameObject hitArea;

        public Collider lookingArea;

        public ParticleSystem bloodSplat;

        public Transform handPoint;

        /// <summary>
        /// Applied only to negative input in MoveOnFixedCamera; 0.4 makes backing up 40% of forward
        /// speed.
        /// </summary>
        public float backwalkSpeedRato = 0.4f;

        List<Renderer> bodyRendererList = new List<Renderer>();

        /// <summary>
        /// Lets Enabled bring the light back, and keeps Invisible and Disabled from touching a
        /// light the player had switched off.
        /// </summary>
        bool isUsingPocketLight = false;
        public GameObject flashLight;

        void Awake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            navMeshAgent.enabled = false;
            lookingArea.enabled = false;
            // Cached once, so renderers added under bodyObject later are not shown or hidden by
            // Enabled and Invisible.
            bodyRendererList = bodyObject.GetComponentsInChildren<Renderer>().ToList();
            // A static field, so it holds the hand point of whichever instance ran Awake last.
            WeaponEntityBase.handpoint = handPoint;
        }

        public void SetNewPosition(Transform pointTransform)
        {
            if(pointTransform == null)
            {
                Debug.LogError("no position setting");
                return;
            }

            // An enabled NavMeshAgent drives the transform and would override the jump, so it is
            // turned off first. Turning it back on places it on the mesh at the new spot, even if
            // it was off before.
            navMeshAgent.enabled = false;
            transform.position = pointTransform.position;
            transform.rotation = pointTransform.rotation;
            navMeshAgent.enabled = true;
        }

        public void Enabled()
        {
            navMeshAgent.enabled = true;
            bodyRendererList.ForEach(r => r.enabled = true);
            shade.SetActive(true);
            lookingArea.enabled = true;
            hitArea.SetActive(true);

            if (isUsingPocketLight)
                flashLight.SetActive(true);
        }

        public void Invisible()
        {
            bodyRendererList.ForEach(r => r.enabled = false);
            if (isUsingPocketLight)
                flashLight.SetActive(false);
            shade.SetActive(false);
        }

        public void Disabled()
        {
            navMeshAgent.enabled = false;
            lookingArea.enabled = false;
            hitArea.SetActive(false);

            if (isUsingPocketLight)
                flashLight.SetActive(false);
        }

        public void SetActiveFlashLight(bool value)
        {
            isUsingPocketLight = value;
            flashLight.SetActive(value);
        }

        public float MoveOnFixedCamera(float direction)
        {
            if(navMeshAgent.isOnNavMesh)
            {
                // Example: with direction -1, ratio 0.4, speed 3.5 and deltaTime 0.02, the result
                // is -0.4 * 3.5 * 0.02 = -0.028, a step backward along bodyObject's facing. The
                // signed distance is returned, or 0 when the agent is off the mesh.
                if (direction < 0)
                    direction *= backwalkSpeedRato;

                var distance = direction * navMeshAgent.speed * Time.deltaTime;
                navMeshAgent.Move(bodyObject.transform.forward * distance);
                return distance;
            }
            return 0.0f;
        }

        public void TurnOnFixedCamera(float amountAndDirection)
        {
            // The signed input scales the turn, e.g. 120 * -1 * 0.02 = -2.4 degrees about Y for
            // this frame.
            transform.Rotate(0, navMeshAgent.angularSpeed * amountAndDirection * Time.deltaTime, 0);
        }

        public void OnDead()
        {
            // Only the shade and the colliders go off; the renderers and the agent keep their
            // state.
            shade.SetActive(false);
            lookingArea.enabled = false;
            hitArea.SetActive(false);

            SoundManager.Instance.PlaySE(Constants.Const_SoundData.KENT_DEAD);
        }

        public void OnPause()
        {
            if (navMeshAgent.isOnNavMesh)
            {
                // Velocity is cleared as well as stopped, so the agent does not coast while
                // paused.
                navMeshAgent.velocity = Vector3.zero;
                navMeshAgent.Stop();
            }
            // Speed zero freezes a splat mid-flight; OnResume and PlayBloodSplat set it back to 1.
            bloodSplat.playbackSpeed = 0.0f;
            lookingArea.enabled = false;
        }

        public void OnResume()
        {
            if (navMeshAgent.isOnNavMesh)
                navMeshAgent.Resume();
            bloodSplat.playbackSpeed = 1.0f;
            // Stays off on a dead or disabled player, whose hit area is off too.
            lookingArea.enabled = hitArea.activeSelf;
        }

        public void PlayBloodSplat()
        {
            // Restores normal speed first, since OnPause leaves it at zero.
            bloodSplat.playbackSpeed = 1.0f;
            bloodSplat.Play();
        }

        public void MoveModernControll(float lhol,float lver)
        {
            // Input maps to world X/Z, not to the player's facing. Normalizing gives full speed
            // for any nonzero input, e.g. (1,1) becomes about (0.707, 0.707) times speed; zero
            // input gives zero velocity.
            var direction = lhol * Vector3.right + lver * Vector3.forward;
            direction = navMeshAgent.speed * direction.normalized;
            navMeshAgent.velocity = direction;

            // Facing turns toward the motion by at most angularSpeed * deltaTime per call and
            // stays put when there is no input.
            if(direction.sqrMagnitude > 0.001f)
            {
                // angularSpeed is in degrees per second; RotateTowards takes radians.
                var rotateSpeed = navMeshAgent.angularSpeed * Mathf.Deg2Rad * Time.deltaTime;
                var newForward = Vector3.RotateTowards(transform.forward,direction,rotateSpeed,0.0f);
                transform.rotation = Quaternion.LookRotation(newForward);
            }
        }
    }
}
