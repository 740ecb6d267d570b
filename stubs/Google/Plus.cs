// Stand-in for the Google client libraries' Google+ API v1 (Google.Apis.Plus.v1): the person of
// the in-memory Cloud account, and the moments it writes. Not the library's code.
using Google.Apis.Plus.v1.Data;
using Google.Apis.Services;
using Google.StandIn;

namespace Google.Apis.Plus.v1.Data
{
    public class Person
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
    }

    public class Moment
    {
        public string Id { get; set; }
        public ItemScope Target { get; set; }
        public string Type { get; set; }
    }

    public class ItemScope
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string Type { get; set; }
    }
}

namespace Google.Apis.Plus.v1
{
    public class PlusService
    {
        public PlusService(BaseClientService.Initializer initializer)
        {
            Initializer = initializer;
            People = new PeopleResource(this);
        }

        internal BaseClientService.Initializer Initializer { get; private set; }

        public PeopleResource People { get; private set; }
    }

    public class PeopleResource
    {
        readonly PlusService _service;

        internal PeopleResource(PlusService service)
        {
            _service = service;
        }

        public GetRequest Get(string userId)
        {
            return new GetRequest(_service, userId);
        }

        public class GetRequest
        {
            readonly PlusService _service;
            readonly string _userId;

            internal GetRequest(PlusService service, string userId)
            {
                _service = service;
                _userId = userId;
            }

            /// <summary>The signed-in account's person ("me" or its own name); anyone else is not found.</summary>
            public Person Fetch()
            {
                var account = _service.Initializer.Account();
                // Any user but "me" or the account's own name gives 404 here, unlike the Google+
                // API, which also returns other people's public profiles. The person's id is also
                // set to the account name.
                if (_userId != "me" && _userId != account.Name)
                    throw new GoogleApiException(404, "Not Found");
                return new Person { Id = account.Name, DisplayName = account.Name };
            }
        }
    }

    public class MomentsResource
    {
        public enum Collection { Vault }

        public class InsertRequest
        {
            readonly PlusService _service;
            readonly Moment _body;
            readonly string _userId;

            public InsertRequest(PlusService service, Moment body, string userId, Collection collection)
            {
                _service = service;
                _body = body;
                _userId = userId;
            }

            public Moment Fetch()
            {
                var account = _service.Initializer.Account();
                if (_userId != "me" || _body.Target == null || string.IsNullOrEmpty(_body.Type))
                    throw new GoogleApiException(400, "Invalid moment");
                var moment = new Moment { Id = Cloud.NewId(20), Target = _body.Target, Type = _body.Type };
                lock (Cloud.Lock)
                    account.Moments.Add(moment);
                return moment;
            }
        }
    }
}
