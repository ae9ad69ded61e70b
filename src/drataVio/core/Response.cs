/*
 * Holds one decoded server answer: its status, an optional message, the models the server sent,
 * and server events. Adopt hands each model that is present to its ChangeEventSource, fires the
 * change sources, and then passes any events to ServerEventStore. Response<T> adds the typed
 * result of a request action.
 */
using System.Collections.Generic;
using drataVio.core.serverEvent;
using drataVio.models;
using Town = drataVio.models.types.Town;

namespace drataVio.core
{
    // The decompressed body of a server answer, and of a pushed server frame:
    // {"statusCode":"OK","message":...,"models":{"user":...,"town":...,"con":...,"i18n":...,"group":...,"payment":...},
    //  "events":[{"$type":"rankUp","newRank":4}]}
    public class Response
    {
        public enum StatusCode
        {
            OK,
            ERROR,
            ERROR_FEEDBACK,
            ERROR_BLOCKED,
            ERROR_UPDATE
        }

        // The models the server sends along; those left out stay as they are.
        public class ModelSet
        {
            public User user;
            public Town town;
            public Constants con;
            public Localization i18n;
            public Group group;
            public Payment payment;
        }

        public StatusCode statusCode;
        public string message;
        public ModelSet models;
        public List<AServerEvent> events;

        // Takes over the sent models, raising the change events once, then stores the server events.
        public void Adopt()
        {
            // A response with no models block skips all model handling but still stores its
            // events.
            if (models != null)
            {
                if (models.user != null)
                {
                    Debug.Log("user " + models.user.name + ": " + models.user.coin + " coins");
                    // Every model that is present is handed over before any FireIfUpdated call
                    // below.
                    ChangeEventSource<User>.MaybeUpdate(models.user);
                }
                if (models.town != null) ChangeEventSource<Town>.MaybeUpdate(models.town);
                if (models.con != null) ChangeEventSource<Constants>.MaybeUpdate(models.con);
                if (models.i18n != null) ChangeEventSource<Localization>.MaybeUpdate(models.i18n);
                if (models.group != null) ChangeEventSource<Group>.MaybeUpdate(models.group);
                if (models.payment != null) ChangeEventSource<Payment>.MaybeUpdate(models.payment);
                // The non-short-circuit | means every source's FireIfUpdated is always called,
                // even after an earlier one returns true; with || the later sources would be
                // skipped. MaybeFire receives the combined value.
                Models.MaybeFire(ChangeEventSource<User>.FireIfUpdated()
                                 | ChangeEventSource<Town>.FireIfUpdated()
                                 | ChangeEventSource<Constants>.FireIfUpdated()
                                 | ChangeEventSource<Localization>.FireIfUpdated()
                                 | ChangeEventSource<Group>.FireIfUpdated()
                                 | ChangeEventSource<Payment>.FireIfUpdated());
            }

            if (events != null)
            {
                // Events are stored even when models is null, so a frame that carries only events
                // still reaches the store.
                ServerEventStore.Add(events);
            }
        }
    }

    /// <summary>
    /// T is limited to AResult types; the base fields and Adopt stay the same for typed answers.
    /// </summary>
    public class Response<T> : Response where T : actions.AResult
    {
        public T result;
    }
}
