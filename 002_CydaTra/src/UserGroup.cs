/*
 * Holds a named user group and its permission flags, with value equality over the name and every
 * flag. The five nullable rights start as false in a new instance. After deserialization, any
 * right still null is set to true, so data that lacks those rights grants them. SetAllRights turns
 * every flag on, and Id gets a fresh random value on creation but takes no part in Equals.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CydaTra
{
    public class UserGroup
    {
        /// <summary>
        /// A new Guid is generated for each instance, and the setter can replace it.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _name;
        private bool _canConfigure;
        private bool _canShutdown;
        private bool _canChangeChannelMode;
        private bool _canManageRec;
        private bool _canAccessExpertMode;
        /// <summary>
        /// Nullable so that a missing value can be told apart after deserialization; new instances
        /// start at false, not null.
        /// </summary>
        private bool? _canPtz = false;
        private bool? _canReceiveSound = false;
        private bool? _canTransmitSound = false;
        private bool? _canAccessNewCamera = false;
        private bool? _canGetTranscodedVideoFromMobileServer = false;

        public Guid Id { get { return _id; } set { _id = value; } }

        public string Name { get { return _name; } set { _name = value; } }

        public bool CanConfigure { get { return _canConfigure; } set { _canConfigure = value; } }

        public bool CanShutdown { get { return _canShutdown; } set { _canShutdown = value; } }

        public bool CanChangeChannelMode { get { return _canChangeChannelMode; } set { _canChangeChannelMode = value; } }

        public bool CanManageRec { get { return _canManageRec; } set { _canManageRec = value; } }

        public bool CanAccessExpertMode { get { return _canAccessExpertMode; } set { _canAccessExpertMode = value; } }

        public bool? CanPTZ { get { return _canPtz; } set { _canPtz = value; } }

        public bool? CanReceiveSound { get { return _canReceiveSound; } set { _canReceiveSound = value; } }

        public bool? CanTransmitSound { get { return _canTransmitSound; } set { _canTransmitSound = value; } }

        public bool? CanAccessNewCamera { get { return _canAccessNewCamera; } set { _canAccessNewCamera = value; } }

        public bool? CanGetTranscodedVideoFromMobileServer { get { return _canGetTranscodedVideoFromMobileServer; } set { _canGetTranscodedVideoFromMobileServer = value; } }

        /// <summary>
        /// Sets every permission flag to true and leaves Name and Id as they are.
        /// </summary>
        public void SetAllRights()
        {
            CanAccessExpertMode = true;
            CanAccessNewCamera = true;
            CanChangeChannelMode = true;
            CanConfigure = true;
            CanGetTranscodedVideoFromMobileServer = true;
            CanManageRec = true;
            CanPTZ = true;
            CanReceiveSound = true;
            CanShutdown = true;
            CanTransmitSound = true;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Compares the name and all flag fields but not Id, so two groups with different ids, the
        /// same name and the same rights count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The base check is reference equality, so the same instance returns true at once.
            if (base.Equals(obj))
            {
                return true;
            }
            var userGroup = obj as UserGroup;
            if (userGroup != null)
            {
                // String comparison by value, so two null names match.
                if (this._name != userGroup._name)
                {
                    return false;
                }
                if (this._canConfigure != userGroup._canConfigure)
                {
                    return false;
                }
                if (this._canManageRec != userGroup._canManageRec)
                {
                    return false;
                }
                if (this._canShutdown != userGroup._canShutdown)
                {
                    return false;
                }
                if (this._canAccessExpertMode != userGroup._canAccessExpertMode)
                {
                    return false;
                }
                if (this._canChangeChannelMode != userGroup._canChangeChannelMode)
                {
                    return false;
                }
                // For nullable flags null equals null but differs from false; for example, a fresh
                // group holding false does not equal one holding null.
                if (this._canPtz != userGroup._canPtz)
                {
                    return false;
                }
                if (this._canReceiveSound != userGroup._canReceiveSound)
                {
                    return false;
                }
                if (this._canTransmitSound != userGroup._canTransmitSound)
                {
                    return false;
                }
                if (this._canAccessNewCamera != userGroup._canAccessNewCamera)
                {
                    return false;
                }
                if (this._canGetTranscodedVideoFromMobileServer != userGroup._canGetTranscodedVideoFromMobileServer)
                {
                    return false;
                }
            }
            else
            {
                // Null, or any object that is not a UserGroup, is unequal.
                return false;
            }
            return true;
        }

        //для совместимости со старыми версиями,если при десериализации в нулл записались значения, то записываем вначения по умолчанию - true
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            // Only null values change here, so an explicit false in the stored data is kept.
            if (!this._canPtz.HasValue)
            {
                this._canPtz = true;
            }
            if (!this._canReceiveSound.HasValue)
            {
                this._canReceiveSound = true;
            }
            if (!this._canTransmitSound.HasValue)
            {
                this._canTransmitSound = true;
            }
            if (!this._canAccessNewCamera.HasValue)
            {
                this._canAccessNewCamera = true;
            }
            if (!this._canGetTranscodedVideoFromMobileServer.HasValue)
            {
                this._canGetTranscodedVideoFromMobileServer = true;
            }
        }
    }
}
