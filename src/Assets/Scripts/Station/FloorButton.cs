/*
 * Shows this floor button only when FloorNum indexes an existing entry of the scene's
 * StationCameraController.Floors, and asks that controller to activate the floor when OnClick is
 * invoked.
 */
using UnityEngine;

namespace Assets.Scripts.Station
{
    public class FloorButton : MonoBehaviour
    {
        public int FloorNum;

        private StationCameraController _stationCameraController;

        private void Awake()
        {
            _stationCameraController = FindObjectOfType<StationCameraController>();
        }

        private void Start()
        {
            gameObject.SetActive(FloorNum < _stationCameraController.Floors.Length);
        }

        private void OnClick()
        {
            _stationCameraController.ActivateFloor(FloorNum);
        }
    }
}
