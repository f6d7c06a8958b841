using System;
using C1.DataEngine;
using Xunit;

namespace NetFx.Tests
{
    // The data engine checks its licence when a Workspace is created; every job (workspace in a
    // folder, connectors, tables, queries, joins) starts from a Workspace, so without a licence
    // the engine refuses right there. These tests observe that refusal.
    public class DataEngineTests
    {
        [Fact]
        public void WorkspaceIsRefusedWithoutLicence()
        {
            var e = Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        [Fact]
        public void RefusalIsNotRememberedAsAPass()
        {
            // a refused check is made again on the next workspace, not skipped
            Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
            Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
        }
    }
}
