/*
 * Routes named notifications through Unity's SendMessage. Observers register a component per name,
 * and a repeated registration is ignored. PostNotification calls the method with that name on each
 * observer, passing a Notification with the sender, the name and optional data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    static NotificationCenter defaultCenter;
    Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new NotificationCenter();
            }
            return defaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        if (!observers[name].Contains(observer))
        {
            observers[name].Add(observer);
        }
    }

    /// <summary>
    /// A name that nobody registered returns at once. Delivery walks a copy of the list, so an
    /// observer that registers during delivery does not break the loop; it receives the next post
    /// instead.
    /// </summary>
    public void PostNotification(Component sender, string name, Hashtable data = null)
    {
        if (!observers.ContainsKey(name))
        {
            return;
        }
        // Observers of a scene that is gone are dropped.
        observers[name].RemoveAll(o => o == null);
        Notification note = new Notification(sender, name, data);
        foreach (Component observer in observers[name].ToArray())
        {
            // An observer without a method of that name is skipped silently.
            observer.SendMessage(name, note, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;

        public Notification(Component sender, string name, Hashtable data)
        {
            this.sender = sender;
            this.name = name;
            this.data = data;
        }
    }
}
