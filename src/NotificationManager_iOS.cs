/*
 * Behaves as NotificationManager; it adds only an empty constructor that calls the base one.
 */
using UnityEngine.iOS;

public class NotificationManager_iOS : NotificationManager {
        public NotificationManager_iOS() : base () {
     }
}
