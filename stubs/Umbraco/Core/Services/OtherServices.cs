// Stand-in for the Umbraco 8 host: domains, public access, users and groups (database) and the
// text service (no language files here: like Umbraco, a missing key gives "[key]").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Membership;
using Umbraco.Core.Persistence;
using Umbraco.Web.PublishedCache;

namespace Umbraco.Core.Services.Implement
{
    public partial class DomainService : IDomainService
    {
        public IEnumerable<IDomain> GetAll(bool includeWildcards)
        {
            using (var db = UmbracoDatabase.Create())
                return db.Fetch<UmbracoDomain>("SELECT d.id AS Id, d.domainName AS DomainName, d.domainRootStructureID AS RootContentId, l.languageISOCode AS LanguageIsoCode FROM umbracoDomain d LEFT JOIN umbracoLanguage l ON l.id = d.domainDefaultLanguage ORDER BY d.id")
                    .Where(d => includeWildcards || !d.DomainName.StartsWith("*")).Cast<IDomain>().ToList();
        }

        public void Save(IDomain domain)
        {
            using (var db = UmbracoDatabase.Create())
            {
                var languageId = db.ExecuteScalar<int?>("SELECT id FROM umbracoLanguage WHERE languageISOCode = @0", domain.LanguageIsoCode);
                if (domain.Id == 0)
                {
                    db.Execute("INSERT INTO umbracoDomain (domainDefaultLanguage, domainRootStructureID, domainName) VALUES (@0, @1, @2)", languageId, domain.RootContentId, domain.DomainName);
                    ((UmbracoDomain)domain).Id = db.ExecuteScalar<int>("SELECT LAST_INSERT_ID()");
                }
                else
                {
                    db.Execute("UPDATE umbracoDomain SET domainDefaultLanguage = @1, domainRootStructureID = @2, domainName = @3 WHERE id = @0", domain.Id, languageId, domain.RootContentId, domain.DomainName);
                }
            }
            PublishedSnapshot.Reset();
            Saved?.Invoke(this, new SaveEventArgs<IDomain>(domain));
        }

        public void Delete(IDomain domain)
        {
            using (var db = UmbracoDatabase.Create())
                db.Execute("DELETE FROM umbracoDomain WHERE id = @0", domain.Id);
            PublishedSnapshot.Reset();
            Deleted?.Invoke(this, new DeleteEventArgs<IDomain>(domain));
        }
    }

    public partial class PublicAccessService : IPublicAccessService
    {
        /// <summary>The rule of the page or of its nearest protected ancestor.</summary>
        public PublicAccessEntry GetEntryForContent(string contentPath)
        {
            var ids = (contentPath ?? string.Empty).Split(',').Select(s => int.TryParse(s, out var id) ? id : 0).Where(id => id > 0).ToList();
            if (ids.Count == 0)
                return null;
            using (var db = UmbracoDatabase.Create())
                return db.Fetch<PublicAccessEntry>("SELECT nodeId AS ProtectedNodeId, loginNodeId AS LoginNodeId, noAccessNodeId AS NoAccessNodeId FROM umbracoAccess WHERE nodeId IN (@0)", ids)
                    .OrderByDescending(e => ids.IndexOf(e.ProtectedNodeId)).FirstOrDefault();
        }

        public void Save(PublicAccessEntry entry)
        {
            using (var db = UmbracoDatabase.Create())
            {
                db.Execute("DELETE FROM umbracoAccess WHERE nodeId = @0", entry.ProtectedNodeId);
                db.Execute("INSERT INTO umbracoAccess (id, nodeId, loginNodeId, noAccessNodeId) VALUES (@0, @1, @2, @3)", Guid.NewGuid().ToString(), entry.ProtectedNodeId, entry.LoginNodeId, entry.NoAccessNodeId);
            }
            Saved?.Invoke(this, new SaveEventArgs<PublicAccessEntry>(entry));
        }
    }

    public class UserService : IUserService
    {
        private class UserRow
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Username { get; set; }
            public string Email { get; set; }
        }

        private class GroupAppRow
        {
            public int Id { get; set; }
            public string Alias { get; set; }
            public string Name { get; set; }
            public string App { get; set; }
        }

        private static List<IUserGroup> LoadGroups(string where, params object[] args)
        {
            using (var db = UmbracoDatabase.Create())
            {
                var rows = db.Fetch<GroupAppRow>("SELECT g.id AS Id, g.userGroupAlias AS Alias, g.userGroupName AS Name, a.app AS App FROM umbracoUserGroup g LEFT JOIN umbracoUserGroup2App a ON a.userGroupId = g.id"
                    + (where == null ? "" : " WHERE " + where) + " ORDER BY g.id", args);
                return rows.GroupBy(r => r.Id).Select(g =>
                {
                    var group = new UserGroup { Id = g.Key, Alias = g.First().Alias, Name = g.First().Name };
                    foreach (var row in g.Where(r => r.App != null))
                        group.AddAllowedSection(row.App);
                    return (IUserGroup)group;
                }).ToList();
            }
        }

        private static IUser LoadUser(string where, object arg)
        {
            using (var db = UmbracoDatabase.Create())
            {
                // A disabled user gives null here because of the userDisabled filter, unlike
                // Umbraco, whose GetUserById and GetByUsername also return disabled users.
                var row = db.Fetch<UserRow>("SELECT id AS Id, userName AS Name, userLogin AS Username, userEmail AS Email FROM umbracoUser WHERE userDisabled = 0 AND " + where, arg).FirstOrDefault();
                if (row == null)
                    return null;
                var user = new User { Id = row.Id, Name = row.Name, Username = row.Username, Email = row.Email };
                user.UserGroups.AddRange(LoadGroups("g.id IN (SELECT userGroupId FROM umbracoUser2UserGroup WHERE userId = @0)", row.Id));
                return user;
            }
        }

        public IUser GetUserById(int id) => LoadUser("id = @0", id);

        public IUser GetByUsername(string username) => LoadUser("userLogin = @0", username);

        public IUserGroup GetUserGroupByAlias(string alias) => LoadGroups("g.userGroupAlias = @0", alias).FirstOrDefault();

        public IEnumerable<IUserGroup> GetAllUserGroups(params int[] ids) => LoadGroups(null).Where(g => ids.Length == 0 || ids.Contains(g.Id)).ToList();

        /// <summary>Saves the group's name, alias and sections.</summary>
        public void Save(IUserGroup userGroup, int[] userIds = null, bool raiseEvents = true)
        {
            // userIds and raiseEvents are ignored here, no event is raised, and only an UPDATE
            // runs, so a group that is not yet in the database is not created. In Umbraco, a
            // non-null userIds replaces the group's users, raiseEvents controls its saving and
            // saved events, and a new group is inserted.
            using (var db = UmbracoDatabase.Create())
            {
                db.Execute("UPDATE umbracoUserGroup SET userGroupAlias = @1, userGroupName = @2 WHERE id = @0", userGroup.Id, userGroup.Alias, userGroup.Name);
                db.Execute("DELETE FROM umbracoUserGroup2App WHERE userGroupId = @0", userGroup.Id);
                foreach (var section in userGroup.AllowedSections)
                    db.Execute("INSERT INTO umbracoUserGroup2App (userGroupId, app) VALUES (@0, @1)", userGroup.Id, section);
            }
        }
    }

    /// <summary>The host's translations. This site has no language files, so every key is missing.</summary>
    public class LocalizedTextService : ILocalizedTextService
    {
        public string Localize(string key, CultureInfo culture, IDictionary<string, string> tokens = null)
            => string.IsNullOrEmpty(key) ? string.Empty : "[" + key.Split('/').Last() + "]";
    }
}
