/*
 * Drives a CinemachineBrain that is switched on only while a side view or pivot change is
 * requested, and switched off blendTime seconds later. SetVirtualCam picks which side virtual
 * camera is live, ChangePivot retargets the live one, and both cancel any pending shutdown first.
 * OffBrain runs at Start and on every InteractionEnd, so after each interaction the brain is
 * turned off again once the blend has had time to finish.
 */
using UnityEngine;
using System.Collections;
using Cinemachine;
public class CamPivotChanger : MonoBehaviour
{
    [Header("Virtual Cam")]
    // 메인 가상 카메라
    public CinemachineVirtualCamera mainCam;
    // 왼쪽 가상 카메라
    public CinemachineVirtualCamera leftCam;
    // 오른쪽 가상 카메라
    public CinemachineVirtualCamera rightCam;

    // 현재 브레인 상태
    public CamSide currentState;

    public float blendTime;

    CinemachineBrain brain;
    Coroutine offCor;

    void Start()
    {
        // 중앙 카메라 상태로 초기화
        currentState = CamSide.Normal;
        brain = GetComponent<CinemachineBrain>();
        // The brain starts enabled and is turned off after the first blendTime.
        OffBrain();

        WindowMgr.Instance.InteractionEnd +=
           new InterActionHandler(OffBrain);
    }

    void OffBrain()
    {
        // offCor is kept so SetVirtualCam and ChangePivot can cancel a pending shutdown; a newer
        // shutdown replaces a pending one, so only one is ever left to cancel.
        if (offCor != null)
            this.StopCoroutine(offCor);
        offCor = this.StartCoroutine(OffBrainCor());
    }


    IEnumerator OffBrainCor()
    {
        yield return new WaitForSeconds(blendTime);
        // With the brain off, Cinemachine no longer moves the real camera, so it keeps its last
        // pose.
        brain.enabled = false;

        offCor = null;
    }

    public void SetVirtualCam(CamSide side, Transform lookAt = null)
    {
        // Copying the real camera's current field of view keeps the main virtual camera at the
        // same zoom when the brain takes over again.
        mainCam.m_Lens.FieldOfView = Camera.main.fieldOfView;

        // Asking for Normal leaves a pending shutdown running, so the brain still goes off after
        // blendTime.
        if (side != CamSide.Normal && offCor != null)
        {
            this.StopCoroutine(offCor);
            offCor = null;
        }

        brain.enabled = true;

        if (currentState == side)
            return;

        // currentState changes now, while the camera switch waits for the end of the frame.
        currentState = side;
        this.StartCoroutine(SetVirtualCamCor(side, lookAt));
    }

    IEnumerator SetVirtualCamCor(CamSide side, Transform lookAt)
    {
        yield return new WaitForEndOfFrame();

        switch (side)
        {
            case CamSide.Normal:
                leftCam.gameObject.SetActive(false);
                rightCam.gameObject.SetActive(false);
                break;
            case CamSide.Left:
                leftCam.gameObject.SetActive(true);
                // The side camera snaps back to its parent's origin before it starts aiming at
                // lookAt.
                leftCam.transform.localPosition = Vector3.zero;
                leftCam.transform.localRotation = Quaternion.identity;
                rightCam.gameObject.SetActive(false);
                leftCam.LookAt = lookAt;
                break;
            case CamSide.Right:
                leftCam.gameObject.SetActive(false);
                rightCam.gameObject.SetActive(true);
                rightCam.transform.localPosition = Vector3.zero;
                rightCam.transform.localRotation = Quaternion.identity;
                rightCam.LookAt = lookAt;
                break;
            // Front, like Normal, only hides both side cameras; the two differ only in
            // currentState.
            case CamSide.Front:
                leftCam.gameObject.SetActive(false);
                rightCam.gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }

    public void ChangePivot(Transform lookAt)
    {
        // Unlike SetVirtualCam, this always cancels a pending shutdown.
        if (offCor != null)
        {
            this.StopCoroutine(offCor);
            offCor = null;
        }
        brain.enabled = true;

        switch (currentState)
        {
            case CamSide.Normal:
                break;
            case CamSide.Left:
                leftCam.LookAt = lookAt;
                break;
            case CamSide.Right:
                rightCam.LookAt = lookAt;
                break;
            case CamSide.Front:
                break;
            default:
                break;
        }
    }


}
