#pragma warning disable 1591

namespace MELMERO.ALE.AC {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ALEACServicePortTypeClient : System.ServiceModel.ClientBase<ALEACServicePortType>, ALEACServicePortType {
        
        public ALEACServicePortTypeClient() {
        }
        
        public ALEACServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ALEACServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALEACServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ALEACServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPermissionNamesResponse ALEACServicePortType.getPermissionNames(getPermissionNamesRequest request) {
            return base.Channel.getPermissionNames(request);
        }
        
        public string[] getPermissionNames(EmptyParms GetPermissionNames1) {
            MELMERO.ALE.AC.getPermissionNamesRequest inValue = new getPermissionNamesRequest();
            inValue.GetPermissionNames = GetPermissionNames1;
            getPermissionNamesResponse retVal = ((ALEACServicePortType)(this)).getPermissionNames(inValue);
            return retVal.GetPermissionNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        definePermissionResponse ALEACServicePortType.definePermission(definePermissionRequest request) {
            return base.Channel.definePermission(request);
        }
        
        public DefinePermissionResult definePermission(DefinePermission DefinePermission1) {
            MELMERO.ALE.AC.definePermissionRequest inValue = new definePermissionRequest();
            inValue.DefinePermission = DefinePermission1;
            definePermissionResponse retVal = ((ALEACServicePortType)(this)).definePermission(inValue);
            return retVal.DefinePermissionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        updatePermissionResponse ALEACServicePortType.updatePermission(updatePermissionRequest request) {
            return base.Channel.updatePermission(request);
        }
        
        public UpdatePermissionResult updatePermission(UpdatePermission UpdatePermission1) {
            MELMERO.ALE.AC.updatePermissionRequest inValue = new updatePermissionRequest();
            inValue.UpdatePermission = UpdatePermission1;
            updatePermissionResponse retVal = ((ALEACServicePortType)(this)).updatePermission(inValue);
            return retVal.UpdatePermissionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPermissionResponse ALEACServicePortType.getPermission(getPermissionRequest request) {
            return base.Channel.getPermission(request);
        }
        
        public ACPermission getPermission(GetPermission GetPermission1) {
            MELMERO.ALE.AC.getPermissionRequest inValue = new getPermissionRequest();
            inValue.GetPermission = GetPermission1;
            getPermissionResponse retVal = ((ALEACServicePortType)(this)).getPermission(inValue);
            return retVal.GetPermissionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefinePermissionResponse ALEACServicePortType.undefinePermission(undefinePermissionRequest request) {
            return base.Channel.undefinePermission(request);
        }
        
        public UndefinePermissionResult undefinePermission(UndefinePermission UndefinePermission1) {
            MELMERO.ALE.AC.undefinePermissionRequest inValue = new undefinePermissionRequest();
            inValue.UndefinePermission = UndefinePermission1;
            undefinePermissionResponse retVal = ((ALEACServicePortType)(this)).undefinePermission(inValue);
            return retVal.UndefinePermissionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRoleNamesResponse ALEACServicePortType.getRoleNames(getRoleNamesRequest request) {
            return base.Channel.getRoleNames(request);
        }
        
        public string[] getRoleNames(EmptyParms GetRoleNames1) {
            MELMERO.ALE.AC.getRoleNamesRequest inValue = new getRoleNamesRequest();
            inValue.GetRoleNames = GetRoleNames1;
            getRoleNamesResponse retVal = ((ALEACServicePortType)(this)).getRoleNames(inValue);
            return retVal.GetRoleNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineRoleResponse ALEACServicePortType.defineRole(defineRoleRequest request) {
            return base.Channel.defineRole(request);
        }
        
        public DefineRoleResult defineRole(DefineRole DefineRole1) {
            MELMERO.ALE.AC.defineRoleRequest inValue = new defineRoleRequest();
            inValue.DefineRole = DefineRole1;
            defineRoleResponse retVal = ((ALEACServicePortType)(this)).defineRole(inValue);
            return retVal.DefineRoleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        updateRoleResponse ALEACServicePortType.updateRole(updateRoleRequest request) {
            return base.Channel.updateRole(request);
        }
        
        public UpdateRoleResult updateRole(UpdateRole UpdateRole1) {
            MELMERO.ALE.AC.updateRoleRequest inValue = new updateRoleRequest();
            inValue.UpdateRole = UpdateRole1;
            updateRoleResponse retVal = ((ALEACServicePortType)(this)).updateRole(inValue);
            return retVal.UpdateRoleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRoleResponse ALEACServicePortType.getRole(getRoleRequest request) {
            return base.Channel.getRole(request);
        }
        
        public ACRole getRole(GetRole GetRole1) {
            MELMERO.ALE.AC.getRoleRequest inValue = new getRoleRequest();
            inValue.GetRole = GetRole1;
            getRoleResponse retVal = ((ALEACServicePortType)(this)).getRole(inValue);
            return retVal.GetRoleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineRoleResponse ALEACServicePortType.undefineRole(undefineRoleRequest request) {
            return base.Channel.undefineRole(request);
        }
        
        public UndefineRoleResult undefineRole(UndefineRole UndefineRole1) {
            MELMERO.ALE.AC.undefineRoleRequest inValue = new undefineRoleRequest();
            inValue.UndefineRole = UndefineRole1;
            undefineRoleResponse retVal = ((ALEACServicePortType)(this)).undefineRole(inValue);
            return retVal.UndefineRoleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        addPermissionsResponse ALEACServicePortType.addPermissions(addPermissionsRequest request) {
            return base.Channel.addPermissions(request);
        }
        
        public AddPermissionsResult addPermissions(AddPermissions AddPermissions1) {
            MELMERO.ALE.AC.addPermissionsRequest inValue = new addPermissionsRequest();
            inValue.AddPermissions = AddPermissions1;
            addPermissionsResponse retVal = ((ALEACServicePortType)(this)).addPermissions(inValue);
            return retVal.AddPermissionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        setPermissionsResponse ALEACServicePortType.setPermissions(setPermissionsRequest request) {
            return base.Channel.setPermissions(request);
        }
        
        public SetPermissionsResult setPermissions(SetPermissions SetPermissions1) {
            MELMERO.ALE.AC.setPermissionsRequest inValue = new setPermissionsRequest();
            inValue.SetPermissions = SetPermissions1;
            setPermissionsResponse retVal = ((ALEACServicePortType)(this)).setPermissions(inValue);
            return retVal.SetPermissionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        removePermissionsResponse ALEACServicePortType.removePermissions(removePermissionsRequest request) {
            return base.Channel.removePermissions(request);
        }
        
        public RemovePermissionsResult removePermissions(RemovePermissions RemovePermissions1) {
            MELMERO.ALE.AC.removePermissionsRequest inValue = new removePermissionsRequest();
            inValue.RemovePermissions = RemovePermissions1;
            removePermissionsResponse retVal = ((ALEACServicePortType)(this)).removePermissions(inValue);
            return retVal.RemovePermissionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getClientIdentityNamesResponse ALEACServicePortType.getClientIdentityNames(getClientIdentityNamesRequest request) {
            return base.Channel.getClientIdentityNames(request);
        }
        
        public string[] getClientIdentityNames(EmptyParms GetClientIdentityNames1) {
            MELMERO.ALE.AC.getClientIdentityNamesRequest inValue = new getClientIdentityNamesRequest();
            inValue.GetClientIdentityNames = GetClientIdentityNames1;
            getClientIdentityNamesResponse retVal = ((ALEACServicePortType)(this)).getClientIdentityNames(inValue);
            return retVal.GetClientIdentityNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        defineClientIdentityResponse ALEACServicePortType.defineClientIdentity(defineClientIdentityRequest request) {
            return base.Channel.defineClientIdentity(request);
        }
        
        public DefineClientIdentityResult defineClientIdentity(DefineClientIdentity DefineClientIdentity1) {
            MELMERO.ALE.AC.defineClientIdentityRequest inValue = new defineClientIdentityRequest();
            inValue.DefineClientIdentity = DefineClientIdentity1;
            defineClientIdentityResponse retVal = ((ALEACServicePortType)(this)).defineClientIdentity(inValue);
            return retVal.DefineClientIdentityResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        updateClientIdentityResponse ALEACServicePortType.updateClientIdentity(updateClientIdentityRequest request) {
            return base.Channel.updateClientIdentity(request);
        }
        
        public UpdateClientIdentityResult updateClientIdentity(UpdateClientIdentity UpdateClientIdentity1) {
            MELMERO.ALE.AC.updateClientIdentityRequest inValue = new updateClientIdentityRequest();
            inValue.UpdateClientIdentity = UpdateClientIdentity1;
            updateClientIdentityResponse retVal = ((ALEACServicePortType)(this)).updateClientIdentity(inValue);
            return retVal.UpdateClientIdentityResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getClientIdentityResponse ALEACServicePortType.getClientIdentity(getClientIdentityRequest request) {
            return base.Channel.getClientIdentity(request);
        }
        
        public ACClientIdentity getClientIdentity(GetClientIdentity GetClientIdentity1) {
            MELMERO.ALE.AC.getClientIdentityRequest inValue = new getClientIdentityRequest();
            inValue.GetClientIdentity = GetClientIdentity1;
            getClientIdentityResponse retVal = ((ALEACServicePortType)(this)).getClientIdentity(inValue);
            return retVal.GetClientIdentityResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getClientPermissionNamesResponse ALEACServicePortType.getClientPermissionNames(getClientPermissionNamesRequest request) {
            return base.Channel.getClientPermissionNames(request);
        }
        
        public string[] getClientPermissionNames(GetClientPermissionNames GetClientPermissionNames1) {
            MELMERO.ALE.AC.getClientPermissionNamesRequest inValue = new getClientPermissionNamesRequest();
            inValue.GetClientPermissionNames = GetClientPermissionNames1;
            getClientPermissionNamesResponse retVal = ((ALEACServicePortType)(this)).getClientPermissionNames(inValue);
            return retVal.GetClientPermissionNamesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        undefineClientIdentityResponse ALEACServicePortType.undefineClientIdentity(undefineClientIdentityRequest request) {
            return base.Channel.undefineClientIdentity(request);
        }
        
        public UndefineClientIdentityResult undefineClientIdentity(UndefineClientIdentity UndefineClientIdentity1) {
            MELMERO.ALE.AC.undefineClientIdentityRequest inValue = new undefineClientIdentityRequest();
            inValue.UndefineClientIdentity = UndefineClientIdentity1;
            undefineClientIdentityResponse retVal = ((ALEACServicePortType)(this)).undefineClientIdentity(inValue);
            return retVal.UndefineClientIdentityResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        addRolesResponse ALEACServicePortType.addRoles(addRolesRequest request) {
            return base.Channel.addRoles(request);
        }
        
        public AddRolesResult addRoles(AddRoles AddRoles1) {
            MELMERO.ALE.AC.addRolesRequest inValue = new addRolesRequest();
            inValue.AddRoles = AddRoles1;
            addRolesResponse retVal = ((ALEACServicePortType)(this)).addRoles(inValue);
            return retVal.AddRolesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        removeRolesResponse ALEACServicePortType.removeRoles(removeRolesRequest request) {
            return base.Channel.removeRoles(request);
        }
        
        public RemoveRolesResult removeRoles(RemoveRoles RemoveRoles1) {
            MELMERO.ALE.AC.removeRolesRequest inValue = new removeRolesRequest();
            inValue.RemoveRoles = RemoveRoles1;
            removeRolesResponse retVal = ((ALEACServicePortType)(this)).removeRoles(inValue);
            return retVal.RemoveRolesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        setRolesResponse ALEACServicePortType.setRoles(setRolesRequest request) {
            return base.Channel.setRoles(request);
        }
        
        public SetRolesResult setRoles(SetRoles SetRoles1) {
            MELMERO.ALE.AC.setRolesRequest inValue = new setRolesRequest();
            inValue.SetRoles = SetRoles1;
            setRolesResponse retVal = ((ALEACServicePortType)(this)).setRoles(inValue);
            return retVal.SetRolesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getSupportedOperationsResponse ALEACServicePortType.getSupportedOperations(getSupportedOperationsRequest request) {
            return base.Channel.getSupportedOperations(request);
        }
        
        public string[] getSupportedOperations(EmptyParms GetSupportedOperations1) {
            MELMERO.ALE.AC.getSupportedOperationsRequest inValue = new getSupportedOperationsRequest();
            inValue.GetSupportedOperations = GetSupportedOperations1;
            getSupportedOperationsResponse retVal = ((ALEACServicePortType)(this)).getSupportedOperations(inValue);
            return retVal.GetSupportedOperationsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getStandardVersionResponse ALEACServicePortType.getStandardVersion(getStandardVersionRequest request) {
            return base.Channel.getStandardVersion(request);
        }
        
        public string getStandardVersion(EmptyParms GetStandardVersion1) {
            MELMERO.ALE.AC.getStandardVersionRequest inValue = new getStandardVersionRequest();
            inValue.GetStandardVersion = GetStandardVersion1;
            getStandardVersionResponse retVal = ((ALEACServicePortType)(this)).getStandardVersion(inValue);
            return retVal.GetStandardVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getVendorVersionResponse ALEACServicePortType.getVendorVersion(getVendorVersionRequest request) {
            return base.Channel.getVendorVersion(request);
        }
        
        public string getVendorVersion(EmptyParms GetVendorVersion1) {
            MELMERO.ALE.AC.getVendorVersionRequest inValue = new getVendorVersionRequest();
            inValue.GetVendorVersion = GetVendorVersion1;
            getVendorVersionResponse retVal = ((ALEACServicePortType)(this)).getVendorVersion(inValue);
            return retVal.GetVendorVersionResult;
        }
    }
}

#pragma warning restore 1591
